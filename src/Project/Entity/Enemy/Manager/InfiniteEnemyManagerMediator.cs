/*
 * Connects InfiniteEnemyManager to the game's event bus. It keeps the view's EnemyCount in step
 * with births, kills and deaths, and feeds deaths into the combo chain in infinite games. It
 * relays each wave's enemy map as EnemyBaseLevelUp and turns a finished chain into ComboVo entries
 * on the game model. When a team is created, it initialises the view three seconds later with the
 * level model's pool settings.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.InfiniteLevel;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Enemy.Manager
{
    public class InfiniteEnemyManagerMediator : EventMediator
    {
        public InfiniteEnemyManagerMediator()
        {
            
        }
        
        [Inject] public InfiniteEnemyManager view { get; set; }
        
        [Inject] public IGameModel gameModel { get; set; }
        
        [Inject] public IInfiniteLevelModel infiniteLevelModel { get; set; }
        

        public override void OnRegister()
        {
            dispatcher.AddListener(TrooperEvent.EnemyDied, OnEnemyDied);
            dispatcher.AddListener(GamePlayEvent.EnemyBorn, OnEnemyBorn);
            // LevelUp and ComboEnd come from the view's own dispatcher, the rest from the shared
            // one. OnRemove detaches the same six listeners.
            view.dispatcher.AddListener(InfiniteEnemyEvent.LevelUp, OnLevelUp);
            dispatcher.AddListener(TrooperEvent.CreateTeam, OnTeamCreated);
            dispatcher.AddListener(TrooperEvent.Killed, OnKilled);
            view.dispatcher.AddListener(EnemyManagerEvent.ComboEnd, OnComboEnd);
            UpdateEnemycount();


            // Must be set before InfiniteInit runs, since InfiniteInit copies LevelUpTime into the
            // view's TotalTime.
            view.LevelUpTime = infiniteLevelModel.GetLevelUpTime();
        }

        private void OnLevelUp(IEvent payload)
        {
            dispatcher.Dispatch(GamePlayEvent.EnemyBaseLevelUp, (Dictionary<string, PoolEnemyVo>) payload.data);
        }
        
        /// <summary>
        /// Walks chain lengths 2 to ComboCount. Each length already in ComboList has its Count
        /// raised, and a new entry is added only for the final length. For example, ComboCount 4
        /// with only an entry for 3 raises that entry to 2, then adds {4, 1} and dispatches
        /// ComboAddEnd. Chains of 0 or 1 do nothing.
        /// </summary>
        private void OnComboEnd(IEvent payload)
        {
            for (var i = 1;i <= view.ComboCount; i++)
            {
                if (i == 1) continue;
                if (ComboCalculate(i)) continue;
                if (i != view.ComboCount) continue;
                
                gameModel.ComboList.Add(new ComboVo{ MetaKey = i, Count = 1});
                dispatcher.Dispatch(GamePlayEvent.ComboAddEnd);
            }
        }

        private bool ComboCalculate(int i)
        {
            foreach (var combo in gameModel.ComboList)
            {
                if (combo.MetaKey != i) continue;
                combo.Count++;
                return true;
            }
            return false;
        }

        private void OnTeamCreated()
        {
            // Zero occurs only while initialisation is pending, since InfiniteInit leaves
            // CurrentLevel at 1. So a second CreateTeam during the wait returns here, while later
            // ones initialise the view again.
            if (view.CurrentLevel == 0) return;
            
            view.CurrentLevel = 0;
            StartCoroutine(WaitForEnemyCount());
        }

        IEnumerator WaitForEnemyCount()
        {
            yield return new WaitForSeconds(3);
            view.InfiniteInit(infiniteLevelModel.GetPoolEnemyTypes());
            dispatcher.Dispatch(GamePlayEvent.EnemyCount, view.EnemyCount);
        }

        private void OnKilled()
        {
            UpdateEnemycount();
        }

        private void OnEnemyBorn()
        {
            UpdateEnemycount();
        }

        private void UpdateEnemycount()
        {
            var enemyList = GetComponentsInChildren<IEnemy>();
            view.EnemyCount = enemyList.Length;
        }

        private void OnEnemyDied()
        {
            if (gameModel.GameType == Assets.Scripts.Project.Enums.GameType.Infinite)
            {
                view.Combo();
            }
            // Decremented before OnEnemyDead so the spawn loop's cap check already sees the lower
            // count.
            view.EnemyCount--;
            view.OnEnemyDead();
        }


        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(InfiniteEnemyEvent.LevelUp, OnLevelUp);
            dispatcher.RemoveListener(TrooperEvent.EnemyDied, OnEnemyDied);
            dispatcher.RemoveListener(GamePlayEvent.EnemyBorn, OnEnemyBorn);
            dispatcher.RemoveListener(TrooperEvent.CreateTeam, OnTeamCreated);
            dispatcher.RemoveListener(TrooperEvent.Killed, OnKilled);
            view.dispatcher.RemoveListener(EnemyManagerEvent.ComboEnd, OnComboEnd);
        }
    }
}
