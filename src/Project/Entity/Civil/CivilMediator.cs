/*
 * Dresses each scene civilian to match the current level's environment and relays its death. On
 * register it reads the level from the infinite-level model in Infinite games and from the mission
 * model otherwise. It then gives the view a random suit from that environment's group of civil
 * types. PreDead shows a negative score flyer, and Dead is re-dispatched as
 * TrooperEvent.CivilDied, which the civil spawner answers by drawing a pooled civilian.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Config;
using Assets.Scripts.Project.Model.InfiniteLevel;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Trooper;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Project.Entity.Civil
{
    public class CivilMediator : EventMediator
    {
        [Inject]
        public Civil view { get; set; }

        [Inject]
        public ITrooperModel trooperModel { get; set; }

        [Inject]
        public IConfigModel configModel { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }
        
        [Inject]
        public IInfiniteLevelModel infiniteLevelModel { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }
        
        public override void OnRegister()
        {
            view.dispatcher.AddListener(CivilEvent.Dead, OnDead);
            view.dispatcher.AddListener(CivilEvent.PreDead, OnPreDead);
            // The indexes below rely on CivilType's declaration order. Integer Random.Range
            // excludes its upper bound, so rural picks indices 3 to 5, snow 6 to 8 and desert 9 to
            // 11, and the enum needs at least twelve values.
            List<CivilType> civilTypes = Enum.GetValues(typeof(CivilType)).Cast<CivilType>().ToList();
      
            EnvironmentType environmentType = gameModel.GameType == GameType.Infinite ? infiniteLevelModel.CurrentLevel.EnvironmentType : missionModel.CurrentLevel.EnvironmentType;
 
            switch (environmentType)
            {
                    case EnvironmentType.RuralAreas:
                            view.SetSuit(trooperModel.GetCivilData(civilTypes[Random.Range(3,6)]));
                            break;
                    case EnvironmentType.SnowAreas:
                            view.SetSuit(trooperModel.GetCivilData(civilTypes[Random.Range(6,9)]));
                            break;
                    case EnvironmentType.DesertAreas:
                            view.SetSuit(trooperModel.GetCivilData(civilTypes[Random.Range(9,12)]));
                            break;
                default:
                    // Any other environment stops registration with an exception.
                    throw new Exception("Environment Type not found!");
            }
        }

        void OnPreDead(IEvent payload)
        {
            // The civil-death score is negated so the flyer shows a loss.
            Level.ScoreFlyer.Get(transform, -configModel.GetScoreByType(ScoreType.CivilDead));
        }

        void OnDead()
        {
            dispatcher.Dispatch(TrooperEvent.CivilDied);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(CivilEvent.Dead, OnDead);
            view.dispatcher.RemoveListener(CivilEvent.PreDead, OnPreDead);
        }


    }
}
