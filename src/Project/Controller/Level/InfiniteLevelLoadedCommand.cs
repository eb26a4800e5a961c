/*
 * Finishes setting up an endless-mode level once its scene is in. It sends every audio source
 * under the context view to the sound-effects mixer group and fills object pools for bullets,
 * grenades, score flyers, bubbles, rockets, civilians and enemies. It then resets the time scale
 * to 1, opens the HUD panel, collects garbage and unpauses. Execute never calls Retain, so the
 * command ends as soon as it returns.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Entity.Civil;
using Assets.Scripts.Project.Entity.Enemy.Imp;
using Assets.Scripts.Project.Entity.Gun;
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Manager;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.InfiniteLevel;
using Assets.Scripts.Service.Tracking;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using System;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Level
{
    public class InfiniteLevelLoadedCommand : EventCommand
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        [Inject]
        public ITrackingService trackingService {get;set;}

        [Inject]
        public IGameModel gameModel { get; set; }

        [Inject]
        public IInfiniteLevelModel infiniteLevelModel { get; set; }

        public override void Execute()
        {
            SetMixers();
            Bullet.Pool(50);
            Grenade.Pool(6);
            ScoreFlyer.Pool(15);
            Bubble.Pool(3);
            Rocket.Pool(10);
            Entity.Civil.CivilSpawner.PoolCivil.Pool(20);

            Enemy.Pool(30);

            dispatcher.Dispatch(GamePlayEvent.SetTimescale, 1);
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo { Name = "HudScreenJK" });

            // Runs after the pools are filled, so garbage left by loading and pool allocation is
            // collected before the game unpauses on the next line.
            GC.Collect();

            gameModel.IsPaused = false;

        }

        private void SetMixers()
        {
            // The true argument includes inactive children, so sources on objects that are
            // switched off get the mixer group too.
            var sources = contextView.GetComponentsInChildren<AudioSource>(true);
            foreach (AudioSource source in sources)
            {
                // FindMatchingGroups returns an array and the first match is used; if no group
                // matched, the index would throw.
                source.outputAudioMixerGroup = gameModel.Mixer.FindMatchingGroups("SoundEffects")[0];
            }
        }

    }
}
