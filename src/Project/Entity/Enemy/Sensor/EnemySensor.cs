/*
 * Gives an enemy its target choice, movement and firing. A trigger collider adds objects tagged
 * "Trooper" to a list and restarts the Think coroutine, which runs every 1 / _intelligence seconds
 * (0.2 s at the default of 5). Each pass drops dead troopers, picks the nearest live one or falls
 * back to Targets, keeps range, turns and fires, then schedules itself again. The loop ends when
 * the enemy is dead, inactive or off screen; temporary enemies ignore visibility. Init, Think,
 * KeepDistance, Look and KillHim are virtual so variants can change weapons and movement.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Entity.Civil;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.AI;

namespace Assets.Scripts.Project.Entity.Enemy.Sensor
{
    public class EnemySensor : MonoBehaviour, ISensor
    {
        protected List<GameObject> _trooperList;
        public GameObject _target;

        [HideInInspector]
        public GameObject Captain;
        protected MoveBehaviour _moveBehaviour;
        protected FireBehaviour _fireBehaviour;
        protected DamageTaker _damageTaker;
        protected SphereCollider _sphereCollider;
        protected float _minDistance;
        protected List<GameObject> _gameObjects;
        protected Vector3 _direction;
        protected float _distance;
        protected float _intelligence = 5f;
        protected float _wanderRadius;
        
        [HideInInspector]
        public bool _alert;
        protected NavMeshAgent _agent;
        protected bool _isActive;
        protected Coroutine _thinkRoutine;
        protected SkinnedMeshRenderer _renderer;

        /// <summary>
        /// Temporary enemies keep thinking off screen, ignore Deactivate and stand still when they
        /// have no target.
        /// </summary>
        public bool IsTempEnemy;

        public List<GameObject> Targets { get; set; }
        public float Intelligence { get; set; }

        public Camera Camera { get; set;}

        /// <summary>
        /// Preferred distance band to the target: x is the back-off limit and y the advance limit.
        /// </summary>
        public Vector2 KeepRange = new Vector2(10f, 15f);

        [UsedImplicitly]
        protected virtual void Start()
        {
            // Init runs here only if the sensor isn't active yet.
            if(_isActive) return;
            Init();
        }

        /// <summary>
        /// The lists created here are read on every Think pass, so an override has to create them
        /// as well.
        /// </summary>
        public virtual void Init()
        {
            _trooperList = new List<GameObject>();
            _moveBehaviour = GetComponentInParent<MoveBehaviour>();
            _fireBehaviour = GetComponentInParent<FireBehaviour>();
            _damageTaker = GetComponentInParent<DamageTaker>();
            _sphereCollider = GetComponent<SphereCollider>();
            _gameObjects = new List<GameObject>();
            Targets = new List<GameObject>();
            _renderer = transform.parent.GetComponentInChildren<SkinnedMeshRenderer>();
            _wanderRadius = 10;
            _agent = GetComponentInParent<NavMeshAgent>();
        }

        public void Reset()
        {
            // Restores the trigger radius to 22. Marking the DamageTaker dead makes a running
            // Think exit at its next pass.
            _sphereCollider.radius = 22;
            _damageTaker.IsDead = true;
            _trooperList.Clear();
            _target = null;
            _isActive = false;
        }
        public void Activate()
        {
            // Calling this again while active starts no second loop.
            if (_isActive) return;

            _isActive = true;
            _thinkRoutine = StartCoroutine(Think());
        }

        public void Deactivate()
        {
            if(IsTempEnemy) return;
            
            // Clearing _isActive makes a running Think stop at its next pass. Temporary enemies
            // return earlier and keep thinking.
            _isActive = false;
            StopCoroutine(Think());
        }

        protected virtual IEnumerator Think()
        {
            yield return new WaitForSeconds(1 / _intelligence);
            // An invisible non-temporary enemy, an inactive sensor or a dead enemy each end the
            // loop without rescheduling it.
            if (!_renderer.isVisible && !IsTempEnemy) yield break;
            if (!_isActive) yield break;

            if (_damageTaker.IsDead) yield break;

            CheckTrooperHealth();
            FindClosestTrooper();
            KeepDistance();

            Look();
            KillHim();
            // The new coroutine is stored so that OnTriggerEnter can stop it before starting
            // another.
            _thinkRoutine = StartCoroutine(Think());
            
        }
        
        protected virtual void FindClosestTrooper()
        {
            // Troopers inside the trigger are compared by distance: at 8 and 12 units, the 8-unit
            // one is chosen. Destroyed entries compare equal to null and are skipped.
            _minDistance = float.MaxValue;
            _target = null;
            
            for (var i = 0; i < _trooperList.Count; i++)
            {
                var trooper = _trooperList[i];
                if (trooper == null) continue;
                _distance = Vector3.Distance(transform.position, trooper.transform.position);
                if (_minDistance > _distance)
                {
                    _target = trooper;
                    _minDistance = _distance;
                }
            }

            if (_target != null) return;
            
            // When no trooper is in reach, the last living entry in Targets wins, because each
            // match overwrites _target. Entries without a DamageTaker are skipped.
            if (Targets == null) return;
            
            for (var i = 0; i < Targets.Count; i++)
            {
                var target = Targets[i];
                if (target == null) continue;
                    
                var damageTaker = target.GetComponent<DamageTaker>();
                if (damageTaker != null && !damageTaker.IsDead)
                {
                    _target = target;
                }
            }
        }
        
        protected virtual void CheckTrooperHealth()
        {
            // Dead troopers are collected first and removed afterwards, because removing during
            // the index scan would shift and skip entries. Null entries and objects without a
            // DamageTaker stay in the list.
            _gameObjects.Clear();
            
            for (var i = 0; i < _trooperList.Count; i++)
            {
                var trooper = _trooperList[i];
                if (trooper == null) continue;
                var damageTaker = trooper.GetComponent<DamageTaker>();
                if (damageTaker == null) continue;
                if (damageTaker.IsDead)
                {
                    _gameObjects.Add(trooper);
                }
            }

            for (var i = 0; i < _gameObjects.Count; i++)
            {
                var gameObj = _gameObjects[i];
                _trooperList.Remove(gameObj);
            }
        }

        protected virtual void Look()
        {
            if (_target != null)
            {
                _moveBehaviour.Look(_target.transform.position);
            }
        }

        /// <summary>
        /// Without self, passes the alert to every ISensor on the TrooperSensor layer within 22
        /// units. Those sensors receive self = true, so the alert spreads only one hop.
        /// </summary>
        public void Alert(bool self = false)
        {
            if(!self)
            {
                var col = Physics.OverlapSphere(transform.position, 22f, LayerMask.GetMask("TrooperSensor"));
                for (var i = 0; i < col.Length; i++)
                {
                    var sensor = col[i].GetComponent<ISensor>();
                    if (sensor != null) sensor.Alert(true);
                }
            }

            if (_alert) return;
            
            _alert = true;
        }

        protected virtual void KeepDistance()
        {
            if (_target != null)
            {
                // With a target the enemy runs: beyond 10 units it heads straight for the target.
                // Within 10 units and nearer than KeepRange.x, it samples the navmesh near a point
                // 5 units directly away; at 6 units, that point lies 11 units from the target.
                _moveBehaviour.Run();
                _distance = Vector3.Distance(transform.position, _target.transform.position);
                
                if (_distance > 10f)
                {
                    _moveBehaviour.Move(_target.transform.position);
                }
                else
                {
                    if (_distance < KeepRange.x)
                    {
                        _direction = transform.position - _target.transform.position;
                        _moveBehaviour.Move(NavMove(transform.position + _direction.normalized * 5f, 5, -1));					
                    }
       
                    if (_distance > KeepRange.y)
                    {
                        _direction = _target.transform.position - transform.position;
                        _moveBehaviour.Move(NavMove(transform.position + _direction.normalized * 8f, 5, -1));
                    }
                }
                
            }
            else
            {
                // With no target, a nearly stopped non-temporary enemy walks to the point
                // Civil.RandomNavSphere returns for a 100-unit radius.
                if (_agent.velocity.magnitude < 0.1f && !IsTempEnemy)
                {
                    _moveBehaviour.Walk();
                    _moveBehaviour.Move(Civil.Civil.RandomNavSphere(transform.position, 100f, -1));
                }
            }
        }

        protected virtual void KillHim()
        {
            // Fires only within 15 units, using the distance KeepDistance just measured.
            if (_distance > 15) return;
            if (_target != null)
            {
                _direction = _target.transform.position;
                _direction.y += 2;
                _fireBehaviour.Fire(_target.transform);
            }
        }

        private static NavMeshHit _navHit;
        /// <summary>
        /// Returns the nearest navmesh position within dist of origin, or origin unchanged when
        /// none is found. A layermask of -1 accepts all areas, and _navHit is one static value
        /// shared by every sensor.
        /// </summary>
        protected static Vector3 NavMove(Vector3 origin, float dist, int layermask)
        {
            return NavMesh.SamplePosition(origin, out _navHit, dist, layermask) ? _navHit.position : origin;
        }

        [UsedImplicitly]
        protected virtual void OnTriggerEnter(Collider other)
        {
            // Only objects tagged exactly "Trooper" are tracked.
            if (other.tag == "Trooper")
            {
                _trooperList.Add(other.gameObject);
                // Restarts thinking when a trooper enters, stopping the running loop first.
                if (_thinkRoutine != null) StopCoroutine(_thinkRoutine);
                _thinkRoutine = StartCoroutine(Think());
            }
        }

    }
}
