/*
 * Connects a SkillCounter to the game. On register it sets the Green skill's use count from the
 * team. It turns each skill event from the view into a gameplay dispatch.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Manager;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Team;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using System;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Project.View.Hud
{
    public class SkillCounterMediator : EventMediator
    {
        [Inject]
        public SkillCounter view { get; set; }
        [Inject]
        public ITeamModel teamModel { get; set; }
        [Inject]
        public IGameModel gameModel { get; set; }
        public override void OnRegister()
        {
            view.dispatcher.AddListener(SkillCounterEvent.Skill, OnClickSkill);
            // One use per assigned trooper whose skill is Green; for example, two such troopers
            // give Count 2.
            var sniperCount = teamModel.AssignedList.Count(x => x.PlayerTrooper.Trooper.SkillType == SkillType.Green);
            Debug.Log("Sniper Count: " + sniperCount);
            view.Count = sniperCount;

        }
        
        private void OnClickSkill(IEvent payload)
        {
            // Red and Blue effects last for the counter's ActiveTime, the same length as its drain
            // phase; Green instead drops one health collectible by parachute. Any other SkillType
            // throws.
            switch ((SkillType)payload.data)
            {
                case SkillType.Red:
                    dispatcher.Dispatch(TrooperEvent.SpeedUp, view.ActiveTime);
                    break;
                case SkillType.Green:
                    dispatcher.Dispatch(GamePlayEvent.SendCollectibleForPachute, new CollectItemData
                    {
                        Count = 1,
                        Time = 1,
                        Type = CollectibleType.Health
                    });
                    break;
                case SkillType.Blue:
                    dispatcher.Dispatch(TrooperEvent.Invincible, view.ActiveTime);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public override void OnRemove()
        {
            // Removes the listener added in OnRegister, so the view no longer calls into this
            // mediator once it is removed.
            view.dispatcher.RemoveListener(SkillCounterEvent.Skill, OnClickSkill);
        }
    }
}
