/*
 * Spawns enemies at random NavMesh points around Door. A trooper entering or staying in the
 * trigger pauses the base, and leaving starts a cooldown back to Ready. Each Spawn waits briefly,
 * picks a weighted random enemy type and finds a spawn point. It then fills the enemy data, takes
 * an enemy from the pool and records it. It repeats while spawns are pending and ends in Ready.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Project.Entity.Enemy.Base;
using Assets.Scripts.Project.Entity.Enemy.Enums;
using Assets.Scripts.Project.Entity.Enemy.Imp;
using UnityEngine;
using UnityEngine.AI;

namespace Assets.Scripts.Project.Entity.Enemy.InfiniteBase
{
    [RequireComponent(typeof(SphereCollider), typeof(Rigidbody))]
    public class AreaEnemyBase : EnemyBase
    {
        public int SpawnRange;
        [HideInInspector]
        public Vector3 RandomPos;

        /// <summary>
        /// Makes up to 30 tries: a random point within range is snapped to the NavMesh within 1
        /// unit, and hits closer than 0.2 to the center are skipped. After 30 failures it returns
        /// false and Vector3.zero.
        /// </summary>
        private bool RandomPoint(Vector3 center,float range, out Vector3 result) 
        {
            for (int i = 0; i < 30; i++) 
            {
                var randomPoint = center + Random.insideUnitSphere * range;

                NavMeshHit hit;

                if (NavMesh.SamplePosition(randomPoint, out hit, 1.0f, NavMesh.AllAreas))
                {
                    result = hit.position;
                    if (Vector3.Distance(result, center) < 0.2)
                    {
                        continue;
                    }

                    return true;
                }
            }

            result = Vector3.zero;
            return false;
        }

        protected override void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Trooper"))
            {
                State = EnemyBaseState.Pause;
            }
        }

        /// <summary>
        /// Sets Pause again on every physics step while a trooper is inside. As a result, a
        /// cooldown started when another trooper left sees Pause at its end and does not return to
        /// Ready.
        /// </summary>
        void OnTriggerStay(Collider other)
        {
            if (other.CompareTag("Trooper"))
            {
                State = EnemyBaseState.Pause;
            }
        }
        
        protected override void OnTriggerExit(Collider other)
        {
            if (other.CompareTag("Trooper"))
            {
                StartCoroutine(Cooldown());
            }
        }
        
        public override void Init(List<GameObject> targets)
        {
            RandomPos = new Vector3();
            base.Init(targets);
        }

        protected override IEnumerator Spawn()
        {
            yield return new WaitForSeconds(Random.Range(0.5f, 1.0f));

            EnemyVo = GetRandomEnemyVo();

            // Retries every 0.1 seconds with no limit until a point is found.
            while (!RandomPoint(Door.position, SpawnRange, out RandomPos))
            {
                yield return new WaitForSeconds(0.1f);
            }

            EnemyVo.SpawnPos = RandomPos;
            EnemyVo.Transform = transform;
            EnemyVo.Id = GetRandomEnemyId();
            // Snipers are taken from their own pool; every other type uses the generic pool.
            EnemyVo.PoolKey = EnemyVo.EnemyType == PoolEnemyTypes.Sniper ? "SniperTemp" : "EnemyTemp";
            if (EnemyVo.EnemyType == PoolEnemyTypes.Warrior)
            {
                // Only Warriors are given the trooper targets here.
                EnemyVo.Targets = Targets;
            }

            var enemy = Imp.Enemy.Get(EnemyVo);

            ActiveEnemys.Add(EnemyVo.Id, enemy);

            if (ActiveEnemys.Count >= MaxEnemyCount)
            {
                IsFull = true;
            }

            // Unlike the cave base, the chain ends straight in Ready with no cooldown.
            SpawnCount--;

            if (SpawnCount > 0)
            {
                StartCoroutine(Spawn());
            }
            else
            {
                State = EnemyBaseState.Ready;
            }
        }

    }
}
