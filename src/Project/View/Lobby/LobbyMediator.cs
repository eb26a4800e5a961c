/*
 * Fills the lobby scene with troopers and moves them in response to game events. On registration
 * it initialises the view and places one trooper for each entry in the team model. A new trooper
 * event adds the selected one, and boxing events either animate the trooper already in the boxing
 * slot or move the first slotted trooper there. OnRemove removes the same six listeners that
 * OnRegister adds.
 */
using strange.extensions.mediation.impl;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.View.TopBar;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.api;
using Assets.Scripts.Project.Model;
using UnityEngine;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Core.Manager.Screen;
using System.Collections.Generic;

namespace Assets.Scripts.Project.View.Lobby
{
    public class LobbyMediator : EventMediator
    {
        [Inject]
        public Lobby view { get; set; }
        [Inject]
        public ITeamModel teamModel { get; set; }

        public override void OnRegister()
        {
            dispatcher.AddListener(TrooperEvent.NewTrooperAdded, OnNewTrooperAdded);
            dispatcher.AddListener(GamePlayEvent.GoSelectTeamScreen, OnGoSelectTeamScreen);
            dispatcher.AddListener(GamePlayEvent.GoBackLobbyScreen, OnGoBackLobbyScreen);
            dispatcher.AddListener(GamePlayEvent.BoxingPunch, OnBoxPunch);
            dispatcher.AddListener(GamePlayEvent.BoxingHit, OnBoxHit);
            dispatcher.AddListener(GamePlayEvent.BoxingState, OnBoxingState);


            view.Init();
            foreach (PlayerTrooperVo vo in teamModel.List)
            {
                CreateTrooper(vo);
            }
        }

        private void OnBoxingState(IEvent payload)
        {
            // An occupied boxing slot means a trooper is already there, so only the boxing
            // animation plays.
            if (view.BoxingSlot.childCount != 0)
            {
                view.SetBoxAnim();
                return;
            }

            // Takes the first slot, in Slots order, that holds a trooper, clears its slot items
            // and moves it to the boxing slot; with no slotted trooper nothing happens.
            foreach (Transform slot in view.Slots)
            {
                if (slot.childCount > 0)
                {
                    var trooper = slot.GetChild(0).gameObject;
                    LobbyTrooperView script = trooper.GetComponent<LobbyTrooperView>();
                    script.RemoveSlotItem();
                    view.SetSlot(trooper, view.BoxingSlot);
                    return;
                }
            }
        }

        private void OnBoxHit(IEvent payload)
        {
            view.BoxHit();
        }

        private void OnBoxPunch(IEvent payload)
        {
            // The payload data must be a boxed int, or the cast throws.
            view.BoxPunch((int)payload.data);
        }

        private void OnGoBackLobbyScreen(IEvent payload)
        {
            view.ShowTroopers();
        }

        private void OnGoSelectTeamScreen()
        {
            view.HideTroopers();
        }

        private void CreateTrooper(PlayerTrooperVo vo)
        {
            GameObject trooper = view.GetTrooper();
            LobbyTrooperView o = trooper.GetComponent<LobbyTrooperView>();
            // Setting Vo swaps the trooper's mesh and material to its lobby asset before the view
            // places it in a slot.
            o.Vo = vo;
            view.SetSlot(trooper);
        }

        private void OnNewTrooperAdded(IEvent payload)
        {
            // Uses the team model's Selected trooper, not the event payload, so Selected must
            // already be the added trooper.
            CreateTrooper(teamModel.Selected);
        }


        public override void OnRemove()
        {
            dispatcher.RemoveListener(GamePlayEvent.BoxingState, OnBoxingState);
            dispatcher.RemoveListener(GamePlayEvent.BoxingPunch, OnBoxPunch);
            dispatcher.RemoveListener(GamePlayEvent.BoxingHit, OnBoxHit);
            dispatcher.RemoveListener(GamePlayEvent.GoBackLobbyScreen, OnGoBackLobbyScreen);
            dispatcher.RemoveListener(GamePlayEvent.GoSelectTeamScreen, OnGoSelectTeamScreen);
            dispatcher.RemoveListener(TrooperEvent.NewTrooperAdded, OnNewTrooperAdded);
        }
    }
}
