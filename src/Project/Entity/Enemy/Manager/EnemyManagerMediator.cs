/*
 * Tracks the live enemy count for EnemyManager and turns it into game events. Births and kills
 * recount the active IEnemy children. EnemyDied decrements the count, reports AllEnemiesKilled on
 * reaching zero and asks the manager to refill. Three seconds after CreateTeam it runs the
 * manager's Init and broadcasts the count, and it relays level-up enemy types from the view to the
 * game.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Enemy.Manager
{
    public class EnemyManagerMediator : EventMediator
    {
        [Inject]
        public EnemyManager view { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        public override void OnRegister()
        {
            dispatcher.AddListener(TrooperEvent.EnemyDied, OnEnemyDied);
            dispatcher.AddListener(GamePlayEvent.EnemyBorn, OnEnemyBorn);
            dispatcher.AddListener(GamePlayEvent.TimeOut, OnTimeOut);
            dispatcher.AddListener(TrooperEvent.CreateTeam, OnTeamCreated);
            dispatcher.AddListener(TrooperEvent.Killed, OnKilled);
            view.dispatcher.AddListener(InfiniteEnemyEvent.LevelUp, OnLevelUp);
            UpdateEnemycount();

            // Enemies already in the scene are counted and woken at registration.
            var enemys = GetComponentsInChildren<IEnemy>();
            view.EnemyCount = enemys.Length;
            foreach (var enemy in enemys)
            {
                enemy.Wake();
            }
        }

        void OnTimeOut()
        {
            this.view.OnTimeOut();
        }


        public void OnTeamCreated()
        {
            StartCoroutine(WaitForEnemyCount());
        }

        void OnLevelUp(IEvent payload)
        {
            dispatcher.Dispatch(GamePlayEvent.EnemyBaseLevelUp, (Dictionary<string, PoolEnemyVo>)payload.data);
        }

        private IEnumerator WaitForEnemyCount()
        {
            // Init's own fill runs half a second after this, so the broadcast count reflects only
            // the enemies present before that fill.
            yield return new WaitForSeconds(3f);
            view.Init();
            dispatcher.Dispatch(GamePlayEvent.EnemyCount, view.EnemyCount);
        }

        void OnKilled()
        {
            UpdateEnemycount();
        }

        void OnEnemyBorn()
        {
            UpdateEnemycount();
        }

        private void UpdateEnemycount()
        {
            // Counts only active GameObjects, so inactive enemies are left out.
            var enemys = GetComponentsInChildren<IEnemy>();
            view.EnemyCount = enemys.Length;
        }

        void OnEnemyDied()
        {
            // The next recount overwrites this decrement; AllEnemiesKilled fires only when the
            // count lands exactly on zero.
            view.EnemyCount--;

            if (view.EnemyCount == 0)
                dispatcher.Dispatch(GamePlayEvent.AllEnemiesKilled);

            view.OnEnemyDead();
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(InfiniteEnemyEvent.LevelUp, OnLevelUp);
            dispatcher.RemoveListener(TrooperEvent.EnemyDied, OnEnemyDied);
            dispatcher.RemoveListener(GamePlayEvent.EnemyBorn, OnEnemyBorn);
            dispatcher.RemoveListener(TrooperEvent.CreateTeam, OnTeamCreated);
            dispatcher.RemoveListener(TrooperEvent.Killed, OnKilled);
            dispatcher.RemoveListener(GamePlayEvent.TimeOut, OnTimeOut);
        }
    }
}
