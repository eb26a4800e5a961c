/*
 * Connects an enemy base to game-wide events. It relays the base's Wake and Spawn as EnemyBaseWake
 * and EnemyBorn, maps pause, map and resume onto IsPause, and stops spawning on time-out. When the
 * team is created, it loads the base's settings, hands it the troopers as targets and starts
 * spawning three seconds later. The weapon is looked up by WeaponKey at registration, before any
 * spawn can run.
 */
using System.Collections;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.InfiniteLevel;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Team;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Enemy.InfiniteBase
{
    public class InfiniteEnemyBaseMediator : EventMediator
    {
        #region Injection Properties
        [Inject]
        public InfiniteEnemyBase view { get; set; }
        [Inject]
        public ITeamModel teamModel { get; set; }
        [Inject]
        public IInfiniteLevelModel infiniteLevelModel { get; set; }
        [Inject]
        public IGameModel gameModel { get; set; }
        [Inject]
        public IItemModel itemModel { get; set; }
        #endregion Injection Properties

        public override void OnRegister()
        {
            view.dispatcher.AddListener(InfiniteEnemyBaseEvent.Wake, OnWake);
            view.dispatcher.AddListener(InfiniteEnemyBaseEvent.Spawn, OnSpawn);
            dispatcher.AddListener(TrooperEvent.TeamCreated, OnTeamCreeted);
            dispatcher.AddListener(GamePlayEvent.TimeOut, OnTimeOut);
            dispatcher.AddListener(GamePlayEvent.Pause, OnPause);
            // Opening the map pauses spawning just as a game pause does.
            dispatcher.AddListener(GamePlayEvent.Map, OnPause);
            dispatcher.AddListener(GamePlayEvent.Resume, OnResume);
            view.Weapon = itemModel.GetByKey(view.WeaponKey);
        }

        private void OnResume()
        {
            view.IsPause = false;
        }

        private void OnPause()
        {
            view.IsPause = true;
        }

        private void OnTimeOut()
        {
            // Only a later TeamCreated sets Spawning back to true, so a time-out ends this base's
            // loop.
            view.Spawning = false;
        }

        private void Init()
        {
            if (gameModel.GameType == GameType.Infinite)
            {
                // Only infinite games replace Vo with the current level's settings; other game
                // types keep the Vo set on the view.
                view.Vo = infiniteLevelModel.GetCurrentLevelEnemyBaseVo();
            }
        }

        private void OnTeamCreeted()
        {
            Init();

            // Targets is appended to, not cleared, so a second TeamCreated adds the troopers
            // again.
            foreach (var obj in teamModel.AssignedList)
            {
                view.Targets.Add(obj.TrooperObject);
            }
            view.Spawning = true;
            StartCoroutine(Spawner());
        }

        private IEnumerator Spawner()
        {
            // Real-time delay, so a zero Time.timeScale does not hold back the first spawn.
            yield return new WaitForSecondsRealtime(3f);
            view.Spawn();
        }

        private void OnSpawn()
        {
            // EnemyManagerMediator recounts enemies when it hears EnemyBorn.
            dispatcher.Dispatch(GamePlayEvent.EnemyBorn);
        }

        private void OnWake()
        {
            dispatcher.Dispatch(GamePlayEvent.EnemyBaseWake);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(InfiniteEnemyBaseEvent.Wake, OnWake);
            view.dispatcher.RemoveListener(InfiniteEnemyBaseEvent.Spawn, OnSpawn);
            dispatcher.RemoveListener(TrooperEvent.TeamCreated, OnTeamCreeted);
            dispatcher.RemoveListener(GamePlayEvent.TimeOut, OnTimeOut);
            dispatcher.RemoveListener(GamePlayEvent.Pause, OnPause);
            dispatcher.RemoveListener(GamePlayEvent.Map, OnPause);
            dispatcher.RemoveListener(GamePlayEvent.Resume, OnResume);
        }
    }
}
