/*
 * Connects the arrow view to the global HideArrow and ShowArrow events, subscribing on register
 * and unsubscribing on remove. ShowArrow may carry a new target transform, while HideArrow simply
 * deactivates the arrow.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.InfiniteLevel;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Team;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.Entity.Arrow
{
    public class ArrowMediator : EventMediator
    {
        [Inject]
        public Arrow view { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        [Inject]
        public ITeamModel teamModel { get; set; }
        

        public override void OnRegister()
        {
            dispatcher.AddListener(GamePlayEvent.HideArrow, OnHideArrow);
            dispatcher.AddListener(GamePlayEvent.ShowArrow, OnShowArrow);
        }

        private void OnHideArrow()
        {
            view.ActiveArrow(false);
        }

        private void OnShowArrow(IEvent payload)
        {
            // A null payload casts to null, so the arrow keeps its previous target but is still
            // shown. A payload of any other type throws InvalidCastException.
            Transform value = (Transform)payload.data;
            if (value != null)
            {
                view.Target = value;
            }
            view.ActiveArrow(true);
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(GamePlayEvent.HideArrow, OnHideArrow);
            dispatcher.RemoveListener(GamePlayEvent.ShowArrow, OnShowArrow);
        }
    }
}
