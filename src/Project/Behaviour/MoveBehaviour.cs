using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.AI;

namespace Assets.Scripts.Project.Behaviour
{
    /// <summary>
    /// Wraps the unit's NavMeshAgent: walks or runs it to a target, turns it, and plays the
    /// matching animator states.
    /// </summary>
    public class MoveBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Zero means the agent keeps the speed set on the prefab.
        /// </summary>
        public float _agentSpeed;

        private NavMeshAgent _agent;
        private Animator _animator;

        public float AgentSpeed
        {
            get { return _agentSpeed; }
            set
            {
                _agentSpeed = value;
                if (_agent != null)
                    _agent.speed = _agentSpeed;
            }
        }

        [UsedImplicitly]
        private void Start()
        {
            Init();
        }

        public void Init()
        {
            _agent = GetComponent<NavMeshAgent>();
            _animator = GetComponentInChildren<Animator>();
            if (_agent == null)
                return;
            if (_agentSpeed > 0f)
                _agent.speed = _agentSpeed;
            else
                _agentSpeed = _agent.speed;
        }

        public float GetVelocity()
        {
            if (_agent == null)
                return 0f;
            return _agent.velocity.magnitude;
        }

        /// <summary>
        /// Does nothing while the agent is disabled or off the NavMesh.
        /// </summary>
        public void Move(Vector3 target)
        {
            if (_agent == null)
                Init();
            if (_agent == null || !_agent.enabled || !_agent.isOnNavMesh)
                return;
            _agent.isStopped = false;
            _agent.SetDestination(target);
        }

        public void Look(Vector3 target)
        {
            var direction = target - transform.position;
            direction.y = 0f;
            if (direction == Vector3.zero)
                return;
            transform.rotation = Quaternion.LookRotation(direction);
        }

        public void SpeedUp(float speed)
        {
            AgentSpeed = speed;
        }

        public void Walk()
        {
            SetAnimation("Run", false);
        }

        public void Run()
        {
            SetAnimation("Run", true);
        }

        public void Stop()
        {
            if (_agent != null && _agent.enabled && _agent.isOnNavMesh)
                _agent.isStopped = true;
            SetAnimation("Run", false);
        }

        /// <summary>
        /// Turns the unit half a circle, away from what it faced.
        /// </summary>
        public void TurnBack()
        {
            transform.Rotate(0f, 180f, 0f);
            Move(transform.position + transform.forward * 5f);
        }

        public void Greet()
        {
            if (_animator != null)
                _animator.SetTrigger("Greet");
        }

        public void LayDown()
        {
            Stop();
            SetAnimation("Lay", true);
        }

        public void LayUp()
        {
            SetAnimation("Lay", false);
            if (_agent != null && _agent.enabled && _agent.isOnNavMesh)
                _agent.isStopped = false;
        }

        /// <summary>
        /// A captive stands still with its hands bound until it is freed.
        /// </summary>
        public void Captured()
        {
            Stop();
            SetAnimation("Captured", true);
        }

        public void Free()
        {
            SetAnimation("Captured", false);
            if (_agent != null && _agent.enabled && _agent.isOnNavMesh)
                _agent.isStopped = false;
        }

        private void SetAnimation(string name, bool value)
        {
            if (_animator != null)
                _animator.SetBool(name, value);
        }
    }
}
