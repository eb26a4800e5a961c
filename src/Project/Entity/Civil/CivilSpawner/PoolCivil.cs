/*
 * A pooled civilian: inactive instances are made up front, kept in a static queue shared by every
 * instance, handed out by Get and taken back by Return. Pool must run before Get, since it creates
 * the queue. Get reparents an instance and calls Wake, which activates and places it, enables its
 * NavMeshAgent and starts the Think loop that wanders while _isActive. Dead dispatches PreDead,
 * then Destroy calls Sleep at once and returns the object to the queue eight seconds later.
 */
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Controller.Server;
using Assets.Scripts.Project.Entity.Trooper;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Config;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Trooper;
using System;
using System.Collections.Generic;
using System.Collections;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.View.Level;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Project.Entity.Civil.CivilSpawner
{
    public class PoolCivil : EventView, IMortal
    {
        /// <summary>
        /// This stays unset if no PoolableManager object is found, and parked instances then sit at
        /// the scene root.
        /// </summary>
        private static Transform _poolableManager;
        private const string PoolName = "PoolCivil";
        private static Queue<GameObject> _pool;
		private static readonly Vector3 SleepPosition = Vector3.one * 1000.0f;
        public SkinnedMeshRenderer BodyModel;
        public MoveBehaviour _moveBehaviour;
        private NavMeshAgent _agent;
        private float WanderRadius;
        private float Time;
        private Vector3 _target;
        static NavMeshHit _navHit;
        private bool _isActive;
        public int Id;

        public static void Pool(int count)
        {
            var go = GameObject.Find("PoolableManager");
            if (go != null)
            {
                _poolableManager = go.transform; 
            }

            // Each call replaces the queue, so only instances made by the latest call can be
            // handed out.
            _pool = new Queue<GameObject>();

            for (int i = 0; i < count; i++)
            {
                GameObject resource = Resources.Load<GameObject>("Poolable/PoolCivil");
                GameObject instantiated = Instantiate(resource);
                instantiated.name = PoolName;

                instantiated.transform.SetParent(_poolableManager);
                instantiated.transform.localPosition = SleepPosition;
                instantiated.transform.localEulerAngles = Vector3.zero;
                instantiated.transform.localScale = Vector3.one;
                instantiated.GetComponent<NavMeshAgent>().enabled = false;
                instantiated.SetActive(false);
                _pool.Enqueue(instantiated);
            }
        }

        public static GameObject Get(Transform origin, PoolCivilVo vo)
        {
            // An empty pool gives a warning and null rather than growing.
            if (_pool.Count == 0)
            {
                Debug.LogWarning("No object in pool with key PoolCivil. Increase pool count.");
                return null;
            }

            GameObject go = _pool.Dequeue();
            go.transform.SetParent(origin);
            go.GetComponent<PoolCivil>().Wake(go,vo);
            return go;
        }

        private void Wake(GameObject go,PoolCivilVo vo)
        {
            Id = Random.Range(1, 999);
            _agent = GetComponent<NavMeshAgent>();
            _moveBehaviour = GetComponent<MoveBehaviour>();
            // The object is activated before StartCoroutine below, since Unity cannot start a
            // coroutine on an inactive object.
            go.SetActive(true);
            _isActive = true;

            transform.localScale = Vector3.one * 1.2f;
            transform.position = vo.Position;
            _agent.enabled = true;
            // Health and speed are fixed here; of the values object only Position is read.
            go.GetComponent<DamageTaker>().InitialHealth = 100f;
            go.GetComponent<MoveBehaviour>().AgentSpeed = 5f;

      
            // Think runs to its first wait now, before Time is set below. The first wait uses
            // whatever Time held before: 0 on first use, or 1 if the previous life called Damaged.
            StartCoroutine(Think());
            _moveBehaviour = go.GetComponent<MoveBehaviour>();
            _moveBehaviour.Walk();
            WanderRadius = 500f;
            Time = Random.Range(10, 15);
        }

        public static void Return(GameObject used)
        {

            used.GetComponent<NavMeshAgent>().enabled = false;
            used.transform.SetParent(_poolableManager);
            used.transform.localPosition = SleepPosition;
            used.transform.localEulerAngles = Vector3.zero;
            used.transform.localScale = Vector3.one;
            // Return disables the agent and deactivates the object, as Pool does, so Wake can
            // place a reused instance before enabling the agent.
            used.SetActive(false);
            _pool.Enqueue(used);
        }

        private void Sleep()
        {
            _isActive = false;
            _moveBehaviour.Stop();
            EnemyCursor cursor = GetComponentInChildren<EnemyCursor>();
            if (cursor != null)
            {
                cursor.transform.SetParent(null);
            }
        }

        IEnumerator Think()
        {
            yield return new WaitForSeconds(Time);

            // Sleep clears _isActive, so the loop ends after its current wait. Time and
            // WanderRadius are read afresh each pass, so Damaged takes effect on the next one.
            while(_isActive)
            {
                if (_agent.velocity.magnitude < 0.1f )
                {
                    _agent.enabled = true;
                    _moveBehaviour.Move(RandomNavSphere(transform.position, WanderRadius, -1));
                }
                yield return new WaitForSeconds(Time);
            }
        }

        public static Vector3 RandomNavSphere(Vector3 origin, float dist, int layermask)
        {

            // layermask is passed as the area mask, and -1 accepts every area; on failure the
            // origin is returned.
            if (NavMesh.SamplePosition(Random.insideUnitSphere * dist + origin, out _navHit, dist, layermask))
            {
                return _navHit.position;
            }

            return origin;
        }

        public void Dead(bool isBullet = false)
        {
            dispatcher.Dispatch(PoolCivilEvent.PreDead);
            StartCoroutine(Destroy());
        }

        public IEnumerator Destroy()
        {
            // Sleep runs at once, so movement stops and the Think loop winds down while the body
            // waits eight seconds.
            Sleep();
            yield return new WaitForSeconds(8f);
            dispatcher.Dispatch(PoolCivilEvent.Dead);
            EnemyCursor cursor = GetComponentInChildren<EnemyCursor>();
            if (cursor != null)
            {
                cursor.transform.SetParent(null);
            }
            // Return deactivates the object, which also stops this coroutine and any Think loop
            // still waiting.
            Return(gameObject);
          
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

        public void Damaged()
        {
            // A hurt civilian re-plans every second within 10 units instead of every 10 to 14
            // seconds within 500.
            Time = 1f;
            WanderRadius = 10f;
        }
    }
}
