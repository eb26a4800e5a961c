/*
 * Gives a pooled civilian its clothing and turns the view's death events into game-wide events. On
 * registration the mediator picks a random suit that matches the current level's environment and
 * subscribes to the view's PreDead and Dead events. PreDead shows a negative score flyer,
 * increments the dead-civilian count and dispatches PreCivilDead. Dead only dispatches CivilDied.
 * OnRemove unsubscribes the same two handlers.
 */
using System;
using System.Linq;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Config;
using Assets.Scripts.Project.Model.InfiniteLevel;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Utils;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Civil.CivilSpawner
{
    public class PoolCivilMediator : EventMediator
    {
        /* ------------------------------------------------------------------- */
        // VIEW
        /* ------------------------------------------------------------------- */

        [Inject] public PoolCivil view { get; set; }
        [Inject] public IInfiniteLevelModel infiniteLevelModel { get; set; }
        [Inject] public ITrooperModel trooperModel { get; set; }
        [Inject] public IConfigModel configModel { get; set; }
        [Inject] public IGameModel gameModel { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(PoolCivilEvent.Dead, OnDead);
            view.dispatcher.AddListener(PoolCivilEvent.PreDead, OnPreDead);

            // The list holds the enum values in declaration order, and the indexes below depend on
            // that order. The enum must have at least 12 values, or indexing throws.
            var civilTypes = Enum.GetValues(typeof(CivilType)).Cast<CivilType>().ToList();
            switch (infiniteLevelModel.CurrentLevel.EnvironmentType)
            {
                case EnvironmentType.RuralAreas:
                    // Random.Range with int bounds excludes the maximum, so rural areas pick index
                    // 3, 4 or 5, snow areas 6 to 8 and desert areas 9 to 11.
                    view.SetSuit(trooperModel.GetCivilData(civilTypes[UnityEngine.Random.Range(3, 6)]));
                    break;
                case EnvironmentType.SnowAreas:
                    view.SetSuit(trooperModel.GetCivilData(civilTypes[UnityEngine.Random.Range(6, 9)]));
                    break;
                case EnvironmentType.DesertAreas:
                    view.SetSuit(trooperModel.GetCivilData(civilTypes[UnityEngine.Random.Range(9, 12)]));
                    break;
                // Any other environment throws during registration, so no suit is set for it.
                default:
                    throw new Exception("Environment Type not found!");
            }
        }

        private void OnPreDead()
        {
            // The configured score is negated, so a civilian death appears as a penalty over this
            // civilian's transform.
            ScoreFlyer.Get(transform, -configModel.GetScoreByType(ScoreType.CivilDead));
            
            gameModel.DeadCivilCount++;
            
            dispatcher.Dispatch(GamePlayEvent.PreCivilDead);
        }

        private void OnDead()
        {
            dispatcher.Dispatch(TrooperEvent.CivilDied);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(PoolCivilEvent.Dead, OnDead);
            view.dispatcher.RemoveListener(PoolCivilEvent.PreDead, OnPreDead);
        }
    }
}
