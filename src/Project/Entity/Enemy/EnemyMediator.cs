/*
 * Binds an enemy view to the game models and the global dispatcher. On registration it dresses the
 * enemy with a suit from the trooper model and a weapon from the item model, then announces the
 * birth. The view's PreDead, DropItem and Dead events are turned into kill counting, score flyers,
 * kill notices and collectible drops. In Infinite games the environment and drop rate come from
 * the infinite level model; otherwise the environment comes from the mission model.
 */
using Assets.Scripts.Project.Manager;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Config;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.InfiniteLevel;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Enemy
{
    public class EnemyMediator : EventMediator
    {
        [Inject]
        public IEnemy view { get; set; }

        [Inject]
        public ITrooperModel trooperModel { get; set; }

        [Inject]
        public IItemModel itemModel { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        [Inject]
        public IConfigModel configModel { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }

        [Inject]
        public IInfiniteLevelModel infiniteLevelModel { get; set; }
        
        public override void OnRegister()
        {
            view.dispatcher.AddListener(EnemyEvent.Dead, OnDead);
            view.dispatcher.AddListener(EnemyEvent.DropItem, OnDropItem);
            view.dispatcher.AddListener(EnemyEvent.PreDead, OnPreDead);
            dispatcher.AddListener(SystemEvent.LevelCameraReady, OnLevelCameraReady);

            // Suit materials depend on the current level's environment, which is read from
            // whichever level model matches the game type.
            if (gameModel.GameType != GameType.Infinite)
                view.SetSuit(trooperModel.GetEnemyData(view.SuitType),missionModel.CurrentLevel.EnvironmentType);
            else
                view.SetSuit(trooperModel.GetEnemyData(view.SuitType), infiniteLevelModel.CurrentLevel.EnvironmentType);
            view.SetWeapon(itemModel.GetByKey(view.WeaponKey));
            dispatcher.Dispatch(Events.GamePlayEvent.EnemyBorn);
        }

        private void OnDropItem()
        {
            // With CollectibleType.Empty nothing is sent; drops therefore depend on DropItemType
            // being set first.
            if (view.DropItemType != CollectibleType.Empty)
            {
                // The drop spawns at this enemy's transform, and every payload sent from here is
                // tagged with the Id "Boss", whatever the enemy kind.
                dispatcher.Dispatch(Events.GamePlayEvent.SendCollectible, new CollectItemData
                {
                    Transform = gameObject.transform,
                    Type = view.DropItemType,
                    Id = "Boss"
                });
            }
        }

        private void OnPreDead(IEvent payload)
        {
            gameModel.DeadEnemyCount++;
            // payload.data is the isBullet flag sent by Enemy.Dead. A bullet kill shows the
            // headshot flyer when Random.Range(0, 100), an integer from 0 to 99, is below 4, which
            // is a 4% chance; any other kill shows the EnemyDead score.
            if ((bool)payload.data && Random.Range(0, 100) < 4)
                ScoreFlyer.Get(transform,"Headshot", false);
            else
                ScoreFlyer.Get(transform, configModel.GetScoreByType(ScoreType.EnemyDead));
            dispatcher.Dispatch(TrooperEvent.EnemyDied, view.Id);
            if (gameModel.GameType != GameType.Infinite)
                return;
            // Only Infinite games reach this point. The drop is set to a grenade and sent when
            // Random.value falls below the level's rate, so a rate of 0.25 drops for about one
            // kill in four.
            view.DropItemType = CollectibleType.Grenade;
            float number = Random.value;
            if (number < infiniteLevelModel.GetCurrentLevelDropItemRate())
                OnDropItem();
        }

        private void OnLevelCameraReady()
        {
            // The sensor is looked up again among the children and given the level camera once
            // that camera exists.
            view.Sensor = GetComponentInChildren<ISensor>();
            view.Sensor.Camera = gameModel.LevelCamera;
        }

        private void OnDead()
        {
            OnDropItem();
        }
        
        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(EnemyEvent.Dead, OnDead);
            view.dispatcher.RemoveListener(EnemyEvent.DropItem, OnDropItem);
            view.dispatcher.RemoveListener(EnemyEvent.PreDead, OnPreDead);
            dispatcher.RemoveListener(SystemEvent.LevelCameraReady, OnLevelCameraReady);
        }
    }
}
