/*
 * A scene-placed civilian that wanders the navmesh and is removed some seconds after dying. Unless
 * IsStatic is set, a Think coroutine wakes every Time seconds. If the agent is nearly still and
 * the DamageTaker is alive, it sends MoveBehaviour to a random navmesh point within WanderRadius.
 * Damaged shortens both the wait and the radius. Dead announces PreDead, then Dead eight seconds
 * later, before the object is destroyed.
 */
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Entity.Trooper;
using Assets.Scripts.Project.Model.Trooper;
using JetBrains.Annotations;
using System;
using System.Collections;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Project.Entity.Civil
{
    public class Civil : EventView, IMortal
    {
        public SkinnedMeshRenderer BodyModel;
        private DamageTaker _damageTaker;
        private MoveBehaviour _moveBehaviour;
        private NavMeshAgent _agent;
        private float WanderRadius;
        private float Time;
        private Vector3 _target;
        public bool IsStatic = false;
        static NavMeshHit _navHit;

        protected override void Start()
        {
            base.Start();
            _moveBehaviour = GetComponent<MoveBehaviour>();
            _agent = GetComponent<NavMeshAgent>();
            _damageTaker = this.GetComponentInParent<DamageTaker>();


            
            // Think runs up to its first wait now, before Time and WanderRadius are set below.
            // That first wait therefore uses Time 0, and later waits use the value set here.
            if (enabled && !IsStatic)
                StartCoroutine(Think());

            _moveBehaviour.Walk();
            WanderRadius = 500f;
            // Integer Random.Range excludes the upper bound, so the wait is 10 to 14 seconds.
            Time = Random.Range(10, 15);

            transform.localScale = Vector3.one * 1.2f;
        }

        public void SetSuit(CivilSuitVo suitVo)
        {
           
            BodyModel.sharedMesh = suitVo.Model;
            Material[] mats = new Material[1];
            for (int i = 0; i < mats.Length; i++)
            {
                mats[i] = suitVo.Material;
            }
            BodyModel.sharedMaterial = suitVo.Material;
            BodyModel.materials = mats;
        }

        public void Dead(bool isBullet = false)
        {
            dispatcher.Dispatch(CivilEvent.PreDead);
            StartCoroutine(Destroy());
        }

        IEnumerator Think()
        {
            yield return new WaitForSeconds(Time);

            if (!enabled)
                yield break;

            if (_damageTaker.IsDead)
                yield break;

            if (_agent.velocity.magnitude < 0.1f)
            {
                _moveBehaviour.Move(RandomNavSphere(transform.position, WanderRadius, -1) );
            }
     
            // Each pass starts a fresh coroutine instead of looping; the chain ends when the
            // component is disabled or the civilian is dead.
            StartCoroutine(Think());
        }

        public IEnumerator Destroy()
        {
            yield return new WaitForSeconds(8f);
            dispatcher.Dispatch(CivilEvent.Dead);
            EnemyCursor cursor = GetComponentInChildren<EnemyCursor>();
            if (cursor != null)
            {
                cursor.transform.SetParent(null);
            }
            Destroy(gameObject);
        }

        [UsedImplicitly]
        protected override void OnDisable()
        {
            base.OnDisable();
            if(!IsStatic)
                StopCoroutine(Think());
        }

        [UsedImplicitly]
        protected override void OnEnable()
        {
            base.OnEnable();
            // _agent is only set in Start, so the first OnEnable, which runs before Start, does
            // not start Think; Start does that instead.
            if (!IsStatic && _agent != null)
                StartCoroutine(Think());
        }

        public static Vector3 RandomNavSphere(Vector3 origin, float dist, int layermask)
        {
             
            // This picks a random point inside a sphere of radius dist and snaps it to the nearest
            // navmesh position within dist. If none is found, the civilian targets its own
            // position.
            if (NavMesh.SamplePosition(Random.insideUnitSphere * dist + origin, out _navHit, dist, -1) )
            {
                return _navHit.position;
            }

            return origin;
        }

        public void Damaged()
        {
            Time = 2f;
            WanderRadius = 10f;
        }
    }
}
