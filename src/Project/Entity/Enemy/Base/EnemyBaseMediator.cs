/*
 * Connects an enemy base to global events. TeamCreated collects the assigned troopers' objects as
 * targets and initialises the base once. EnemyDied removes the dead enemy by its string id, and
 * EnemyBaseLevelUp passes on the next level's pool map. Level-ups must follow the first
 * TeamCreated, because Init resets CurrentLevel and the map.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Team;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Enemy.Base
{
    public class EnemyBaseMediator : EventMediator
    {
        /* ------------------------------------------------------------------- */
        // VIEW
        /* ------------------------------------------------------------------- */

        [Inject] public IEnemyBase view { get; set; }
        [Inject] public ITeamModel teamModel { get; set; }

        public override void OnRegister()
        {
            dispatcher.AddListener(TrooperEvent.TeamCreated, OnTeamCreated);
            dispatcher.AddListener(TrooperEvent.EnemyDied, OnEnemyDied);
            dispatcher.AddListener(Events.GamePlayEvent.EnemyBaseLevelUp, OnEnemyBaseLevelUp);
        }

        private void OnEnemyBaseLevelUp(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            view.SetCurrentLevelEnemyMap((Dictionary<string, PoolEnemyVo>)payload.data);
        }

        private void OnEnemyDied(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            // The payload must be the enemy's string id.
            view.RemoveActiveEnemysById((string) payload.data);
        }

        private void OnTeamCreated()
        {
            var targets = new List<GameObject>();
            foreach (var lVo in teamModel.AssignedList)
            {
                targets.Add(lVo.TrooperObject);
            }

            // Only the first TeamCreated initialises the base; later teams do not replace its
            // targets.
            if (view.IsInit)
            {
                return;
            }

            view.Init(targets);
        }
        
        public override void OnRemove()
        {
            dispatcher.RemoveListener(Events.GamePlayEvent.EnemyBaseLevelUp, OnEnemyBaseLevelUp);
            dispatcher.RemoveListener(TrooperEvent.TeamCreated, OnTeamCreated);
            dispatcher.RemoveListener(TrooperEvent.EnemyDied, OnEnemyDied);
        }
    }
}
