/*
 * Revives the last dead trooper once the backend approves. Execute shows the loading panel and
 * posts the ReviveType from the event data to the infinite or regular revive endpoint. OnRevive
 * handles the reply: for the Ad type it shows a rewarded ad and leaves the revive to OnAdClosed.
 * For other types it applies the returned wallet and next revive cost and revives at once. A
 * rejected request, or an ad that cannot be shown, dispatches GamePlayEvent.Failed.
 */
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Project.Services.Vo.Request;
using Assets.Scripts.Project.Services.Vo.Response;
using Assets.Scripts.Service.Ad.Enums;
using Assets.Scripts.Service.Ad.Interfaces;
using Assets.Scripts.Service.Localization;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using Assets.Scripts.Service.Tracking;
using Newtonsoft.Json;
using System;
using UnityEngine;
using ReviveType = Assets.Scripts.Project.Enums.ReviveType;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.View.Hud;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Vo;
namespace Assets.Scripts.Project.Controller.Level
{
    public class ReviveTrooperCommand : EventCommand
    {
        //Services
        [Inject] public ITeamModel teamModel { get; set; }

        [Inject] public IGameModel gameModel { get; set; }

        [Inject] public IWalletModel waleModel { get; set; }

        [Inject] public IPlayerModel playerModel { get; set; }

        [Inject] public IAdService adService { get; set; }

        [Inject] public ILocalizationService localizationService { get; set; }

        [Inject] public ITrackingService trackingService { get; set; }

        [Inject] public IBackendService backendService { get; set; }

        /// <summary>
        /// Kept on the command because OnRevive runs later, after Execute has returned, and needs
        /// this value.
        /// </summary>
        public ReviveType ReviveType { get; set; }

        public override void Execute()
        {
            dispatcher.Dispatch(ServerResponseEvent.OpenLoadingPanel, true);

            // evt.data must hold a boxed ReviveType, or this cast throws.
            ReviveType = (ReviveType) evt.data;
            var vo = new RequestVo();
            var data = new ReviveRequestVo(ReviveType);
            vo.SetData(data);
            // Infinite mode posts to its own revive endpoint; every other game type uses
            // "level/revive".
            vo.Command = gameModel.GameType == GameType.Infinite ? "level/infinite/revive" : "level/revive";
            vo.Type = RequestType.POST.ToString();
            vo.Callback += OnRevive;

            backendService.Request(vo);
        }

        private void OnRevive(RequestVo vo)
        {
            // Closed before anything else, so the panel goes away on every path, including the
            // exception path.
            dispatcher.Dispatch(ServerResponseEvent.CloseLoadingPanel, true);

            try
            {
                Debug.Log("-RESPONSED-: Revive response json: " + JsonConvert.SerializeObject(vo.Response));

                if (vo.Response.success)
                {
                    if (ReviveType == ReviveType.Ad)
                    {
                        // The listener and AdActive are set before Show. If Show returns false,
                        // both are undone and the run fails.
                        dispatcher.AddListener(AdEvent.AdClosed, OnAdClosed);
                        gameModel.AdActive = true;
                        if (adService.Show("Rewarded", AdShowType.Now))
                        {
                            trackingService.Event("Revive", "Started", gameModel.LastDeadTrooperVo.PlayerTrooper.TrooperKey);
                            // A time scale of 0 freezes gameplay while the ad plays. OnAdClosed
                            // sets it back to 1.
                            dispatcher.Dispatch(GamePlayEvent.SetTimescale, 0);
                        }
                        else
                        {
                            dispatcher.RemoveListener(AdEvent.AdClosed, OnAdClosed);
                            gameModel.AdActive = false;
                            dispatcher.Dispatch(GamePlayEvent.Failed);
                        }
                    }
                    else
                    {
                        // For non-ad revives, the response carries the updated wallet and the next
                        // revive cost. The player's wallet is replaced, and the wallet model is
                        // reset and reloaded from it.
                        var data = vo.Response.GetData<ReviveResponseVo>();
                        var wallet = data.Wallet;
                        gameModel.NextReviveCost = data.NextReviveCost;
                        playerModel.Player.Wallet = wallet;
                        waleModel.Reset();
                        waleModel.Load();

                        // The revive raises TeamCount by one. The events that follow turn input
                        // back on and refresh the extraction point, the HUD entry for that trooper
                        // and the team views.
                        gameModel.LastDeadTrooperVo.Revive();
                        gameModel.TeamCount++;
                        dispatcher.Dispatch(GamePlayEvent.ActivateInput);
                        dispatcher.Dispatch(GamePlayEvent.UpdateExtratinPoint);
                        dispatcher.Dispatch(HudCharEvent.Update, gameModel.LastDeadTrooperVo.PlayerTrooper.TrooperKey);
                        dispatcher.Dispatch(TrooperEvent.TeamCreated);
                        dispatcher.Dispatch(TrooperEvent.Update);
                    }

                    Debug.Log("Revive success");
                }
                else
                {
                    dispatcher.Dispatch(GamePlayEvent.Failed);
                    Debug.Log("Revive error");
                }
            }
            catch (Exception ex)
            {
                dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.ResponseParsing);
                dispatcher.Dispatch(GamePlayEvent.Failed);
                // Reports a parsing error and fails the run, then rethrows a new Exception
                // carrying only the original message.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Ignores close events from placements other than "Rewarded" and keeps listening for them.
        /// For the rewarded placement it unsubscribes, and it grants the revive only if
        /// CurrentRewardAmount is above zero. ReviveUsed is set only on this ad path. The time
        /// scale returns to 1 whether or not a reward was earned.
        /// </summary>
        private void OnAdClosed(IEvent payload)
        {
            if (((string) payload.data) != "Rewarded")
                return;

            dispatcher.RemoveListener(AdEvent.AdClosed, OnAdClosed);
            if (adService.CurrentRewardAmount > 0)
            {
                gameModel.LastDeadTrooperVo.Revive();
                trackingService.Event("Revive", "Completed", gameModel.LastDeadTrooperVo.PlayerTrooper.TrooperKey);
                gameModel.TeamCount++;
                gameModel.ReviveUsed = true;
                dispatcher.Dispatch(GamePlayEvent.ActivateInput);
                dispatcher.Dispatch(GamePlayEvent.UpdateExtratinPoint);
                dispatcher.Dispatch(HudCharEvent.Update, gameModel.LastDeadTrooperVo.PlayerTrooper.TrooperKey);
                dispatcher.Dispatch(TrooperEvent.TeamCreated);
                gameModel.AdActive = false;
                dispatcher.Dispatch(TrooperEvent.Update);
            }
            dispatcher.Dispatch(GamePlayEvent.SetTimescale, 1);
        }
    }
}
