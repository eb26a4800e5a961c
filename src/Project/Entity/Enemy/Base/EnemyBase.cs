/*
 * Provides the shared state and spawn flow for enemy spawners. Init resets that state once the
 * team exists. SetCurrentLevelEnemyMap moves to the next level, stores the pool map and builds a
 * weighted list of enemy types. EnemySpawn adds to the number of pending spawns and starts the
 * Spawn coroutine unless one is already running. Subclasses override Spawn and the trigger
 * handlers, and they record spawned enemies in ActiveEnemys by id. RemoveActiveEnemysById removes
 * an enemy and clears IsFull.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Project.Entity.Enemy.Enums;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Enemy.Base
{
    /// <summary>
    /// Base class of all types of Enemy classes.
    /// </summary>
    public abstract class EnemyBase : EventView, IEnemyBase
    {
        /// <summary>
        /// Indexed by CurrentLevel, so it needs more entries than the number of level-ups received.
        /// </summary>
        public EnemyLevelData[] LevelDatas;
        public Dictionary<string, GameObject> ActiveEnemys;
        public Dictionary<string, PoolEnemyVo> _currentLevelEnemyMap;
        public List<string> EnemyTypeList;

        /// <summary>
        /// Holds the number of spawns still pending; subclasses decrement it after each spawn.
        /// </summary>
        public int SpawnCount;

        public int CurrentLevel { get; set; }

        public bool IsTriggerOnly { get; set; }

        public bool IsFull { get; protected set; }

        public bool IsInit { get; private set; }

        public EnemyBaseState State { get; set; }

        public float CoolDownTime = 5f;

        public List<GameObject> Targets;
        
        public PoolEnemyVo EnemyVo;
        
        public int MaxEnemyCount { get; set; }

        public Transform Door;
        
        public int EnemyCount;
        
        public virtual void Init(List<GameObject> targets)
        {
            IsInit = true;
            EnemyTypeList = new List<string>();
            // Starts at -1 so that the first SetCurrentLevelEnemyMap call selects LevelDatas[0].
            CurrentLevel = -1;
            _currentLevelEnemyMap = new Dictionary<string, PoolEnemyVo>();
            State = EnemyBaseState.Ready;
            ActiveEnemys = new Dictionary<string, GameObject>();
            EnemyVo = new PoolEnemyVo();
            Targets = targets;
            SpawnCount = 0;
            // Until a level map arrives, the cap comes from the EnemyCount field.
            MaxEnemyCount = EnemyCount;
        }

        public void EnemySpawn(int count = 1)
        {
            SpawnCount += count;
            // IsFull is set from the number requested, before those enemies actually exist.
            if (SpawnCount >= MaxEnemyCount)
            {
                IsFull = true;
            }

            // If a spawn chain is already running, it picks up the added count, because Spawn
            // repeats while SpawnCount is above zero.
            if (State == EnemyBaseState.Spawning)
            {
                return;
            }

            State = EnemyBaseState.Spawning;

            StartCoroutine(Spawn());
        }

        protected virtual IEnumerator Spawn()
        {
            yield return new WaitForSeconds(0);
        }

        protected virtual void OnTriggerEnter(Collider other)
        {
        }

        protected virtual void OnTriggerExit(Collider other)
        {
        }

        protected virtual string GetRandomEnemyId()
        {
            // Returns an id from 1 to 9998. A repeated id makes ActiveEnemys.Add in the subclasses
            // throw.
            return UnityEngine.Random.Range(1, 9999).ToString();
        }

        /// <summary>
        /// An unknown id is ignored; removing any tracked enemy clears IsFull.
        /// </summary>
        public void RemoveActiveEnemysById(string id)
        {
            if (!ActiveEnemys.ContainsKey(id))
            {
                return;
            }

            ActiveEnemys.Remove(id);
            IsFull = false;
        }

        protected virtual IEnumerator Cooldown()
        {
            State = EnemyBaseState.InCooldown;
            yield return new WaitForSeconds(CoolDownTime);
            // If a trigger paused the base during the wait, it stays paused; otherwise it returns
            // to Ready.
            if (State == EnemyBaseState.Pause)
            {
                yield break;
            }

            State = EnemyBaseState.Ready;
        }

        protected virtual PoolEnemyVo GetRandomEnemyVo()
        {
            // Picks uniformly from the weighted list, so ratios of 3, 1, 0 and 0 give a Warrior
            // 75% of the time. An empty list makes the indexing below throw.
            var poolType = UnityEngine.Random.Range(0, EnemyTypeList.Count);
            if (!_currentLevelEnemyMap.ContainsKey(EnemyTypeList[poolType]))
            {
                // A missing type is only logged; the lookup below then throws
                // KeyNotFoundException.
                Debug.Log("falseee  : " + EnemyTypeList[poolType]);
            }
            return _currentLevelEnemyMap[EnemyTypeList[poolType]];
        }

        public virtual void SetCurrentLevelEnemyMap(Dictionary<string, PoolEnemyVo> map)
        {
            CurrentLevel++;
            EnemyTypeList = new List<string>();
            _currentLevelEnemyMap = new Dictionary<string, PoolEnemyVo>();
            // The caller's dictionary itself is stored and replaces the one created on the line
            // above.
            _currentLevelEnemyMap = map;
            var data = LevelDatas[CurrentLevel];
            MaxEnemyCount = data.MaxEnemyCount;
            // Ratios are matched to PoolEnemyTypes names by position, so their order must follow
            // the enum. An enum with more than four names makes enemyRatios[i] throw.
            int[] enemyRatios =
            {
                data.WarriorRatio,
                data.GuardianRatio,
                data.SniperRatio,
                data.BigRatio
            };
            var enemyTypes = System.Enum.GetNames(typeof(PoolEnemyTypes));
            for (int i = 0; i < enemyTypes.Length; i++)
            {
                for (int j = 0; j < enemyRatios[i]; j++)
                {
                    EnemyTypeList.Add(enemyTypes[i]);
                }
            }
        }
    }
}
