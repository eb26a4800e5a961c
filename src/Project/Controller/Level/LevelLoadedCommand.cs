/*
 * Completes setup of a mission level once its scene has loaded. It routes all audio sources under
 * the context view, inactive ones included, to the sound-effects mixer group and fills object
 * pools. Then it sets the time scale to 1, opens the HUD, collects garbage and unpauses. Last it
 * sets the global shadow resolution, tracks a level-loaded event with the level id and dispatches
 * LevelLoaded. It runs synchronously and never retains.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Mission;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using UnityEngine;
using Assets.Scripts.Service.Tracking;
using System;
using Assets.Scripts.Project.Entity.Gun;
using Assets.Scripts.Project.Entity.Civil;
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Entity.Enemy.Imp;

namespace Assets.Scripts.Project.Controller.Level
{
    public class LevelLoadedCommand : EventCommand
    {

        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        [Inject]
        public ITrackingService trackingService {get;set;}

        [Inject]
        public IMissionModel missionModel { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        public override void Execute()
        {
            SetMixers();
            Bullet.Pool(50);
            Grenade.Pool(6);
            // Enemies are pooled only when the mission has a survival quest; other missions skip
            // those 30 instances.
            if (missionModel.HasSurvivalQuest)
            {
                Enemy.Pool(30);
            }
            ScoreFlyer.Pool(15);
            // Mission levels pool 15 civilians.
            Entity.Civil.CivilSpawner.PoolCivil.Pool(15);
            Bubble.Pool(3);
            Rocket.Pool(10);
            dispatcher.Dispatch(GamePlayEvent.SetTimescale, 1);
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo { Name = "HudScreen" });
            
            // Collects garbage after loading and pooling, before the game unpauses.
            GC.Collect();

            gameModel.IsPaused = false;
            GlobalProjectorManager.GlobalShadowResolution = 3;
            GlobalProjectorManager.GlobalShadowResolution = 4;
            // Tracking uses the mission model's level id, the same id the level was loaded with.
            trackingService.Event("Level", "Loaded", missionModel.CurrentLevel.Id.ToString());
            // LevelLoaded goes out last, after the HUD is open and the game is unpaused, so its
            // listeners see a running level.
            dispatcher.Dispatch(GamePlayEvent.LevelLoaded);
        }

        private void SetMixers()
        {
            var sources = contextView.GetComponentsInChildren<AudioSource>(true);
            foreach (AudioSource source in sources)
            {
                // The first group matching "SoundEffects" is used; an empty match would make this
                // index throw.
                source.outputAudioMixerGroup = gameModel.Mixer.FindMatchingGroups("SoundEffects")[0];
            }
        }

    }
}
