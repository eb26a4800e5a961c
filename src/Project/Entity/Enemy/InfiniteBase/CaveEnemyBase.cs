/*
 * Spawns enemies only when a trooper enters its trigger. If the base is Ready and not full, a
 * trooper entering requests enough spawns to reach MaxEnemyCount and starts a 100-second cooldown.
 * Each spawn appears at the Door, comes from the generic pool and receives the trooper targets.
 * When the chain ends it starts another cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Project.Entity.Enemy.Base;
using Assets.Scripts.Project.Entity.Enemy.Enums;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Enemy.InfiniteBase
{
    [RequireComponent(typeof(SphereCollider), typeof(Rigidbody))]
    public class CaveEnemyBase : EnemyBase
    {
        public override void Init(List<GameObject> targets)
        {
            base.Init(targets);

            IsTriggerOnly = true;
            CoolDownTime = 100;
        }

        protected override IEnumerator Spawn()
        {
            // With int bounds the wait is 1 or 2 seconds.
            yield return new WaitForSeconds(Random.Range(1, 3));

            EnemyVo = GetRandomEnemyVo();
            
            EnemyVo.SpawnPos = Door.position;
            EnemyVo.Transform = transform;
            EnemyVo.Id = GetRandomEnemyId();
            EnemyVo.PoolKey = "EnemyTemp";
            EnemyVo.Targets = Targets;

            var enemy = Imp.Enemy.Get(EnemyVo);

            ActiveEnemys.Add(EnemyVo.Id, enemy);

            if (ActiveEnemys.Count >= MaxEnemyCount)
            {
                IsFull = true;
            }

            SpawnCount--;

            if (SpawnCount > 0)
            {
                StartCoroutine(Spawn());
            }
            else
            {
                StartCoroutine(Cooldown());
            }
        }

        protected override void OnTriggerEnter(Collider other)
        {
            if (IsFull)
            {
                return;
            }
            if (other.CompareTag("Trooper") && State == EnemyBaseState.Ready)
            {
                // For example, with MaxEnemyCount 5 and 2 enemies active, 3 spawns are requested.
                EnemySpawn(MaxEnemyCount -ActiveEnemys.Count);
                // Cooldown replaces Spawning with InCooldown at once, so for the next 100 seconds
                // the Ready check above is what blocks further requests.
                StartCoroutine(Cooldown());
            }
        }
    }
}
