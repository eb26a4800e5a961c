/*
 * Keeps the enemy bases under this object filled. Init gathers the children that have IEnemyBase
 * and announces the level's enemy types. Half a second later it adds each base's capacity to
 * MaxEnemyCount and fills every base that is not paused. Each enemy death starts a refill loop
 * that, every three seconds, asks idle bases for one enemy each until the count reaches the
 * maximum or time runs out. The mediator keeps EnemyCount up to date.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Project.Entity.Enemy.Base;
using Assets.Scripts.Project.Entity.Enemy.Enums;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Enemy.Manager
{
    public class EnemyManager : EventView
    {
        public List<PoolEnemyVo> PoolEnemyVo;
        public List<GameObject> EnemySpawners;
        /// <summary>
        /// Grows by each base's MaxEnemyCount in WaitForInit, on top of the value set in the
        /// inspector.
        /// </summary>
        public int MaxEnemyCount;
        public bool IsTimeOut;

        private Dictionary<string, PoolEnemyVo> _currentLevelEnemyMap;
        public int EnemyCount;

        public void Init()
        {
            EnemySpawners = new List<GameObject>();

            foreach (Transform child in transform)
            {
                var enemyBase = child.GetComponent<IEnemyBase>();
                if (enemyBase == null) continue;

                EnemySpawners.Add(child.gameObject);
            }

            // With no bases there are no enemy types to announce.
            if (EnemySpawners.Count > 0)
                OnLevelUp();

            StartCoroutine(WaitForInit());
        }

        private IEnumerator WaitForInit()
        {
            yield return new WaitForSeconds(0.5f);

            foreach (var spawn in EnemySpawners)
            {
                var enemyBase = spawn.GetComponent<IEnemyBase>();
                MaxEnemyCount += enemyBase.MaxEnemyCount;

                // Paused bases still count towards the maximum but are not filled.
                if (enemyBase.State == EnemyBaseState.Pause)
                    continue;

                for (int i = 0; i < enemyBase.MaxEnemyCount; i++)
                {
                    enemyBase.EnemySpawn(1);
                }
            }
        }

        public void OnEnemyDead()
        {
            if (EnemySpawners.Count == 0) return;

            StartCoroutine(StartEnemySpawner());
        }

        private IEnumerator StartEnemySpawner()
        {
            if (IsTimeOut)
                yield break;

            if(EnemyCount >= MaxEnemyCount)
                yield break;

            foreach (var spawn in EnemySpawners)
            {
                var enemyBase = spawn.GetComponent<IEnemyBase>();

                // Only bases in the enum's default state that are neither full nor trigger-only
                // receive a new enemy.
                if (enemyBase.State != default(EnemyBaseState) || enemyBase.IsFull || enemyBase.IsTriggerOnly)
                    continue;

                enemyBase.EnemySpawn(1);
            }

            yield return new WaitForSeconds(3f);

            StartCoroutine(StartEnemySpawner());
        }

        private void SetCurrentLevelEnemyTypes()
        {
            _currentLevelEnemyMap = new Dictionary<string, PoolEnemyVo>();
            foreach (var item in PoolEnemyVo)
            {
                // Keys are the enum names, so two entries of the same type make Add throw.
                _currentLevelEnemyMap.Add(item.EnemyType.ToString(), item);
            }
        }

        void OnLevelUp()
        {
            SetCurrentLevelEnemyTypes();
            dispatcher.Dispatch(InfiniteEnemyEvent.LevelUp, _currentLevelEnemyMap);
        }

        public void OnTimeOut()
        {
            IsTimeOut = true;
        }
    }
}
