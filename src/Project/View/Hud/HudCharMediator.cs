/*
 * Drives one trooper slot of the HUD: global damage and update events carry a trooper key, and the
 * slot refreshes its health only when that key matches its own trooper. Clicks on the slot's view
 * select the captain or start a revive through a rewarded ad. A slot has no trooper until
 * SetHudCharVo is called, and the revive and selection handlers read view.Vo without a null check,
 * so that call must come first. The revive flow shares gameModel state with the rest of the HUD.
 * AdActive blocks pausing while the ad runs, and ReviveUsed, once copied into a view, keeps its
 * revive button hidden.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Entity.Trooper;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Service.Ad.Enums;
using Assets.Scripts.Service.Ad.Interfaces;
using Assets.Scripts.Service.Localization;
using Assets.Scripts.Service.Tracking;
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.View.Hud
{
    public class HudCharMediator : EventMediator
    {
        [Inject]
        public HudCharView view { get; set; }

        [Inject]
        public ITeamModel teamModel { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        [Inject]
        public IAdService adService { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        public override void OnRegister()
        {
            // Damage and Update events reach every slot, so each handler filters by trooper key
            // itself.
            dispatcher.AddListener(TrooperEvent.Damaged, OnDamaged);
            dispatcher.AddListener(HudCharEvent.Update, OnUpdate);

            view.dispatcher.AddListener(HudCharEvent.CharSelected, OnCharSelected);
            view.dispatcher.AddListener(HudCharEvent.Revive, OnRevive);
            view.dispatcher.AddListener(HudCharEvent.LastDead, OnLastDead);
            view.ReviveUsed = gameModel.ReviveUsed;
        }

        private void OnLastDead(IEvent payload)
        {
            // The view raises LastDead whenever UpdateHealth finds zero health, so this holds the
            // trooper of whichever slot most recently reported a death.
            gameModel.LastDeadTrooperVo = view.Vo;
        }

        private void OnUpdate(IEvent payload)
        {
            // The flag is refreshed before the key check, so every slot picks it up from any
            // Update event; it only shows in the view on that slot's next UpdateHealth.
            view.ReviveUsed = gameModel.ReviveUsed;
            string key = (string)payload.data;
            if (view.Vo == null)
            {
                return;
            }
            if (key != view.Vo.PlayerTrooper.TrooperKey)
            {
                return;
            }

            view.ReviveUsed = gameModel.ReviveUsed;
            view.UpdateHealth();
        }

        private void OnRevive(IEvent payload)
        {
            // The listener is subscribed before the ad is shown so the close event is not missed,
            // and it is removed again at once if the ad fails to show.
            dispatcher.AddListener(AdEvent.AdClosed, OnAdClosed);
            gameModel.AdActive = true;
            if (adService.Show("Rewarded",AdShowType.Now))
            {
                trackingService.Event("Revive", "Started", view.Vo.PlayerTrooper.TrooperKey);
                dispatcher.Dispatch(GamePlayEvent.CancelFail);
                // Timescale 0 freezes gameplay while the ad plays; OnAdClosed sets it back to 1.
                dispatcher.Dispatch(GamePlayEvent.SetTimescale, 0);

            }
            else
            {
                dispatcher.RemoveListener(AdEvent.AdClosed, OnAdClosed);
                gameModel.AdActive = false;
            }
        }

        private void OnAdClosed(IEvent payload)
        {
            Debug.Log((string)payload.data);
            Debug.Log("Rewarded");
            // Close events for other placements are ignored and leave this listener attached, so
            // only a Rewarded close ends the flow.
            if ((string)payload.data != "Rewarded")
            {
                return;
            }
            Debug.Log("adService.CurrentRewardAmount: " + adService.CurrentRewardAmount);
            dispatcher.RemoveListener(AdEvent.AdClosed, OnAdClosed);
            // A reward amount of 0 or less leaves the trooper dead and clears AdActive at once.
            if (adService.CurrentRewardAmount > 0)
            {
                view.Vo.Revive();
                trackingService.Event("Revive", "Completed", view.Vo.PlayerTrooper.TrooperKey);
                // The revived trooper rejoins the team count, and ReviveUsed makes each view hide
                // its revive button on later deaths.
                gameModel.TeamCount++;
                gameModel.ReviveUsed = true;
                dispatcher.Dispatch(GamePlayEvent.ActivateInput);
                dispatcher.Dispatch(GamePlayEvent.UpdateExtratinPoint);
                // This Update carries this trooper's key, so this slot redraws its health and
                // every slot copies ReviveUsed. TeamCreated makes HudScreenMediator reload all
                // slots.
                dispatcher.Dispatch(HudCharEvent.Update, view.Vo.PlayerTrooper.TrooperKey);
                dispatcher.Dispatch(TrooperEvent.TeamCreated);
                // AdActive stays true for three more seconds, so pause presses are still refused
                // just after the ad.
                StartCoroutine(AfterAd());

                dispatcher.Dispatch(TrooperEvent.Update);
            }
            else
            {
                gameModel.AdActive = false;
            }
            // This runs after both reward outcomes and unfreezes gameplay.
            dispatcher.Dispatch(GamePlayEvent.SetTimescale, 1);
        }

        IEnumerator AfterAd()
        {
            // This is scaled time, so the wait only counts once timescale is back to 1 at the end
            // of OnAdClosed.
            yield return new WaitForSeconds(3f);
            gameModel.AdActive = false;
        }
        private void OnCharSelected(IEvent payload)
        {
            // Selection is ignored until the level camera is ready. After that, the captain is set
            // in the team model and announced along with its GameObject.
            if (gameModel.LevelCameraReady)
            {
                teamModel.Captain = view.Vo.TrooperObject;
                dispatcher.Dispatch(TrooperEvent.Update, view.Vo.TrooperObject);
            }
        }

        private void OnDamaged(IEvent payload)
        {
            // Damage can arrive before SetHudCharVo assigns a trooper, so unassigned slots return
            // early.
            if (view.Vo == null)
            {
                return;
            }
            string key = (string)payload.data;
            if (key == view.Vo.PlayerTrooper.TrooperKey)
            {
                view.UpdateHealth();
            }
        }

        public void SetHudCharVo(string key)
        {
            // The Vo setter loads the avatar and skill icon, and the name is localized by trooper
            // key. UpdateHealth then sets the bar and the alive or dead state, and raises LastDead
            // if the trooper is already dead.
            AssignedTrooperVo vo = teamModel.GetAssignedByKey(key);
            view.Vo = vo;
            view.NameLabel.text = localizationService.GetText(vo.PlayerTrooper.TrooperKey);
            view.UpdateHealth();
        }

        public override void OnRemove()
        {
            // Mirrors OnRegister so a removed slot stops receiving global events.
            dispatcher.RemoveListener(TrooperEvent.Damaged, OnDamaged);
            dispatcher.RemoveListener(HudCharEvent.Update, OnUpdate);

            view.dispatcher.RemoveListener(HudCharEvent.CharSelected, OnCharSelected);
            view.dispatcher.RemoveListener(HudCharEvent.Revive, OnRevive);
            view.dispatcher.RemoveListener(HudCharEvent.LastDead, OnLastDead);
        }
    }
}
