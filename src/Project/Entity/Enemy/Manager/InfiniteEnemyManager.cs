/*
 * Runs wave progression and enemy spawning for infinite mode. InfiniteInit gathers the child
 * spawners that carry an IEnemyBase, starts a combo timer, and dispatches wave 0's enemy settings
 * at once. Each time Update counts TotalTime seconds, EndEvent calls OnLevelUp to dispatch the
 * next wave, until three waves have gone out. WaitForInit fills the unpaused spawners after half a
 * second. Each OnEnemyDead starts a loop that tops spawners up every three seconds while
 * EnemyCount is below MaxEnemyCount.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Project.Entity.Enemy.Base;
using Assets.Scripts.Project.Entity.Enemy.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Utils;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Enemy.Manager
{
    public class InfiniteEnemyManager : EventView
    {
        public delegate void ChangeState();

        public event ChangeState EndEvent;

        [HideInInspector]
        public bool IsRunning;
        [HideInInspector]
        public float TimeElapsed;
        [HideInInspector]
        public bool IsCompleted;
        [HideInInspector]
        public float TotalTime;
        [HideInInspector]
        public float FinishTime;

        public List<GameObject> EnemySpawners;
        private Timer _requestTimer;
        [HideInInspector]
        public int ComboCount;

        private Dictionary<string, PoolEnemyVo> _currentLevelEnemyMap;
        public int EnemyCount { get; set; }

        public int MaxEnemyCount { get; set; }

        public List<PoolEnemyVo> PoolEnemyVo;

        public int ComboCooldown = 2;
        public int LevelUpTime, CurrentLevel;

        protected override void Awake()
        {
            base.Awake();
            IsCompleted = false;
            TimeElapsed = 0;
            IsRunning = false;
            // -1 means not initialised yet; the mediator's OnTeamCreated starts initialisation for
            // any value other than 0.
            CurrentLevel = -1;
        }

        public void InfiniteInit(List<PoolEnemyVo> poolEnemyVo)
        {
            PoolEnemyVo = new List<PoolEnemyVo>();
            PoolEnemyVo = poolEnemyVo;
            CurrentLevel = 0;
            
            _currentLevelEnemyMap = new Dictionary<string, PoolEnemyVo>();
            EnemySpawners = new List<GameObject>();
            OnLevelUp();
            
            foreach (Transform child in gameObject.transform)
            {
                var enemySpawner = child.GetComponent<IEnemyBase>();
                if (enemySpawner == null) continue;
                EnemySpawners.Add(child.gameObject);
            }
            

            // Each InfiniteInit call adds a new Timer component. Its TotalTime is ComboCooldown,
            // and its EndEvent runs OnTimerEnd.
            _requestTimer = gameObject.AddComponent<Timer>();
            _requestTimer.TotalTime = ComboCooldown;
            _requestTimer.EndEvent += OnTimerEnd;
            _requestTimer.ResumeTime();
            
            TotalTime = LevelUpTime;
            EndEvent += OnLevelUp;
            
            
            StartCoroutine(WaitForInit());
        }

        private void SetCurrentLevelEnemyTypes()
        {
            _currentLevelEnemyMap = new Dictionary<string, PoolEnemyVo>();
            var currentLevelEnemyList = PoolEnemyVo.Where(i => i.EnemyWawe == CurrentLevel).ToList();
            
            foreach (var enemy in currentLevelEnemyList)
            {
                // Keys are EnemyType.ToString() for the entries whose EnemyWawe equals
                // CurrentLevel. Two such entries with the same EnemyType make Dictionary.Add throw
                // ArgumentException.
                _currentLevelEnemyMap.Add(enemy.EnemyType.ToString(), enemy);
            }
        }

        public void OnLevelUp()
        {
            // Only waves 0, 1 and 2 are dispatched. After that, the next timer end returns here,
            // and the timer stays stopped because Update cleared IsRunning before raising
            // EndEvent.
            if (CurrentLevel == 3) return;
            SetCurrentLevelEnemyTypes();
            dispatcher.Dispatch(InfiniteEnemyEvent.LevelUp, _currentLevelEnemyMap);
            CurrentLevel++;
            if (CurrentLevel == 3)
            {
                PauseTime();
            }
            // ResetTime clears IsRunning, so ResumeTime must follow it for the next wave's
            // countdown to run.
            ResetTime();
            ResumeTime();
        }
        /// <summary>
        /// Adds every spawner's MaxEnemyCount to the cap, paused spawners included, and asks each
        /// unpaused spawner for one enemy per slot. For example, spawners of 3 and 4 with the
        /// second paused give a cap of 7 and 3 spawn requests.
        /// </summary>
        IEnumerator WaitForInit()
        {
            yield return new WaitForSeconds(0.5f);
            foreach (var enemySpawner in EnemySpawners)
            {
                var enemyBase = enemySpawner.GetComponent<IEnemyBase>();

                MaxEnemyCount += enemyBase.MaxEnemyCount;
                
                if (enemyBase.State == EnemyBaseState.Pause) continue;
                for (var i = 0; i < enemyBase.MaxEnemyCount; i++)
                {
                    enemyBase.EnemySpawn(1);
                }
            }
        }

        private void OnTimerEnd()
        {
            // Dispatched before ComboCount is cleared, so a listener still reads the finished
            // chain length.
            dispatcher.Dispatch(EnemyManagerEvent.ComboEnd);
            ComboCount = 0;
        }

        public void Combo()
        {
            ComboCount += 1;
            _requestTimer.ResetTime();
            _requestTimer.ResumeTime();
        }

        public void OnEnemyDead()
        {
            StartCoroutine(StartEnemySpawner());
        }

        /// <summary>
        /// Stops once EnemyCount reaches MaxEnemyCount. Otherwise it asks each spawner that is
        /// Ready, not full and not trigger-only for one enemy, waits three seconds and checks
        /// again. Each OnEnemyDead starts its own loop.
        /// </summary>
        private IEnumerator StartEnemySpawner()
        {
            if (EnemyCount >= MaxEnemyCount) yield break;
            
            foreach (var enemySpawner in EnemySpawners)
            {
                var enemyBase = enemySpawner.GetComponent<IEnemyBase>();

                if (enemyBase.State != EnemyBaseState.Ready || enemyBase.IsFull || enemyBase.IsTriggerOnly) 
                    continue;

                enemyBase.EnemySpawn(1);
            }

            yield return new WaitForSeconds(3);
            StartCoroutine(StartEnemySpawner());
        }
        
        public void ResetTime()
        {
            TimeElapsed = 0.0f;
            IsRunning = false;
            IsCompleted = false;
        }

        public void PauseTime()
        {
            IsRunning = false;
        }

        public void ResumeTime()
        {
            IsRunning = true;
        }
        
        [UsedImplicitly]
        private void Update()
        {
            if (IsRunning == false)
                return;

            TimeElapsed += Time.deltaTime;
            FinishTime += Time.deltaTime;
            
            // For example, with TotalTime 30, the first frame where TimeElapsed reaches 30 zeroes
            // it (dropping any excess), stops the timer and raises EndEvent. FinishTime is never
            // reset here.
            if (TimeElapsed < TotalTime) return;

            TimeElapsed = 0;
            IsRunning = false;
            IsCompleted = true;
            if (EndEvent != null)
                EndEvent();
        }
    }
}
