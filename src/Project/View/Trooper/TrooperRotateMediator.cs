/*
 * Connects TrooperRotate to the app. The view starts disabled with the model hidden, so its Update
 * does not run. ShowTrooper enables the view, shows the model and gives it the selected team
 * trooper. DisableTrooper reverses that and reactivates the player detail children.
 * ResetTrooperRotation forwards its bool to TrooperRotationReset, and the view's RotateActive is
 * re-dispatched on the shared dispatcher.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.View.Team;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.View.Trooper
{
    public class TrooperRotateMediator : EventMediator
    {
        [Inject] public TrooperRotate view { get; set; }
        [Inject] public ITeamModel teamModel { get; set; }
        
        public override void OnRegister()
        {
            view.dispatcher.AddListener(TrooperRotateEvent.RotateActive, OnRotateActive);
            dispatcher.AddListener(TrooperRotateEvent.ShowTrooper, OnShowTrooper);
            dispatcher.AddListener(TrooperRotateEvent.DisableTrooper, OnDisableTrooper);
            dispatcher.AddListener(TrooperRotateEvent.ResetTrooperRotation, OnResetTrooperRotation);
            view.Trooper.gameObject.SetActive(false);
            view.enabled = false;
        }

        private void OnRotateActive(IEvent payload)
        {
            // The payload data must be a bool or the cast throws. Re-dispatching lets listeners
            // outside the view hear rotation start and end.
            dispatcher.Dispatch(TrooperRotateEvent.RotateActive, (bool) payload.data);
        }

        private void OnResetTrooperRotation(IEvent payload)
        {
            var right = (bool) payload.data;
            view.TrooperRotationReset(right);
        }

        private void OnDisableTrooper(IEvent payload)
        {
            view.enabled =false;
            view.Trooper.gameObject.SetActive(false);
            // Reactivates every direct child of PlayerDetailsPanel; nothing here hides them.
            foreach (Transform item in view.PlayerDetailsPanel.transform)
            {
                item.gameObject.SetActive(true);
            }
        }

        private void OnShowTrooper()
        {
            view.enabled =true;
            view.Trooper.gameObject.SetActive(true);
            // The selected trooper is assigned on each show, so the model always reflects the
            // current selection.
            view.Trooper.GetComponent<TeamTrooperView>().Vo = teamModel.Selected;
        }
        
        public override void OnRemove()
        {
            // Disabling the view first stops its Update before the listeners are removed.
            view.enabled =false;
            view.dispatcher.RemoveListener(TrooperRotateEvent.RotateActive, OnRotateActive);
            dispatcher.RemoveListener(TrooperRotateEvent.ShowTrooper, OnShowTrooper);
            dispatcher.RemoveListener(TrooperRotateEvent.DisableTrooper, OnDisableTrooper);
            dispatcher.RemoveListener(TrooperRotateEvent.ResetTrooperRotation, OnResetTrooperRotation);
        }
    }
}
