/*
 * Runs the paid retry of the current mission. A loading screen opens and the wallet is checked
 * against the level cost: if it is enough, a confirm panel offers the restart; otherwise an alert
 * sends the user to the lobby. On confirm, the current attempt is reported to the server as
 * failed. Once the server answers, an interstitial ad may play before a new level start is
 * requested. A successful start clears the level, reassigns the same troopers and restores the
 * time scale; a failed start returns to the lobby.
 */
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Wallet;

using Assets.Scripts.Service.Ad.Enums;
using Assets.Scripts.Service.Ad.Interfaces;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Service.Localization;
using Assets.Scripts.Service.Tracking;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Game
{
    public class TryAgainCommand : EventCommand
    {
        [Inject]
        public ITeamModel teamModel { get; set; }

        [Inject]
        public IBackendService backendService { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }

        [Inject]
        public IWalletModel walletModel { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }

        /// <summary>
        /// The context's root GameObject. Its MonoBehaviour runs the coroutine, since a command
        /// cannot start coroutines itself.
        /// </summary>
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        [Inject]
        public IAdService adService { get; set; }

        bool _cancel;

        public override void Execute()
        {
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo
            {
                Name = "LoadingScreen"
            });
            // The same Cost drives this check and the amount shown in either message.
            bool hasEnough = walletModel.HasEnough(missionModel.CurrentLevel.Cost);

            if (hasEnough)
            {
                string description = localizationService.GetText("RestartDescription");
                // RestartDescription is a format string whose {0} receives the cost amount; for a
                // Cost.Amount of 50 the text shows 50.
                description = string.Format(description, missionModel.CurrentLevel.Cost.Amount.ToString());
                var vo = new ConfirmPanelVo
                {
                    Name = "ConfirmPanel",
                    NotCancellable = true,
                    Description = description,
                    OnCancel = () => { dispatcher.Dispatch(AudioEvent.Play, "button"); },
                    OnConfirm = () =>
                    {
                        dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo
                        {
                            Name = "LoadingScreen"
                        });
                        // Reports the current attempt as failed, with 0 as data. Either
                        // ResultSuccessResponsed or LevelFailed then continues the retry through
                        // OnLevelFinish.
                        dispatcher.Dispatch(ServerEvent.ResultFail, 0);

                        // Both responses lead to the same handler, so whichever arrives first
                        // continues the retry.
                        dispatcher.AddListener(ServerResponseEvent.ResultSuccessResponsed, OnLevelFinish);
                        dispatcher.AddListener(ServerResponseEvent.LevelFailed, OnLevelFinish);

                        dispatcher.Dispatch(AudioEvent.Play, "button");
                    }
                };
                dispatcher.Dispatch(ScreenEvent.OpenPanel, vo);
            }
            else
            {
                // Without enough currency the retry is refused; confirming opens the lobby and
                // clears the level.
                string description = localizationService.GetText("NotEnoughMissionCost");
                description = string.Format(description, missionModel.CurrentLevel.Cost.Amount.ToString());
                var vo = new ConfirmPanelVo
                {
                    Name = "AlertPanel",
                    NotCancellable = true,
                    Description = description,
                    ButtonLabel = "Ok",
                    OnConfirm = () => { dispatcher.Dispatch(SystemEvent.OpenLobby); dispatcher.Dispatch(GamePlayEvent.ClearLevel); }
                };
                dispatcher.Dispatch(ScreenEvent.OpenPanel, vo);
            }
        }

        /// <summary>
        /// Both listeners are removed first, so a second response cannot start another retry.
        /// </summary>
        private void OnLevelFinish()
        {
            dispatcher.RemoveListener(ServerResponseEvent.ResultSuccessResponsed, OnLevelFinish);
            dispatcher.RemoveListener(ServerResponseEvent.LevelFailed, OnLevelFinish);

            ResumeTryAgain();
        }

        /// <summary>
        /// If ads are not removed, a timer-gated interstitial is tried. When Show returns true, the
        /// retry waits for AdClosed; otherwise it continues at once, the same path taken by players
        /// who removed ads.
        /// </summary>
        private void ResumeTryAgain()
        {
            if (!playerModel.Settings.RemoveAds)
            {
                if (adService.Show("Intersititial", AdShowType.Timer))
                {
                    dispatcher.AddListener(AdEvent.AdClosed, OnTryAdClosed);
                }
                else
                {
                    contextView.GetComponent<MonoBehaviour>().StartCoroutine(TryAgainInner());
                }
            }
            else
            {
                contextView.GetComponent<MonoBehaviour>().StartCoroutine(TryAgainInner());
            }
        }

        /// <summary>
        /// Removes itself first, so later AdClosed events do not restart the level again.
        /// </summary>
        private void OnTryAdClosed(IEvent payload)
        {
            dispatcher.RemoveListener(AdEvent.AdClosed, OnTryAdClosed);
            contextView.GetComponent<MonoBehaviour>().StartCoroutine(TryAgainInner());
        }

        /// <summary>
        /// Yields at least one frame, then asks the server to start the level. Retain keeps the
        /// command alive until OnLevelStartSuccess or OnLevelStartFailed calls Release.
        /// </summary>
        IEnumerator TryAgainInner()
        {
            yield return new WaitForSeconds(0.0003f);

            dispatcher.Dispatch(ServerEvent.StartLevel);
            dispatcher.AddListener(ServerResponseEvent.LevelStartSuccess, OnLevelStartSuccess);
            dispatcher.AddListener(ServerResponseEvent.LevelStartFailed, OnLevelStartFailed);

            Retain();
        }

        /// <summary>
        /// Removes both start listeners, recalculates throwables, copies the trooper keys, clears
        /// the level and reassigns those troopers. It then sets the time scale back to 1, tracks
        /// the retry with the level id and releases the command.
        /// </summary>
        private void OnLevelStartSuccess()
        {
            dispatcher.RemoveListener(ServerResponseEvent.LevelStartSuccess, OnLevelStartSuccess);
            dispatcher.RemoveListener(ServerResponseEvent.LevelStartFailed, OnLevelStartFailed);
            dispatcher.Dispatch(GamePlayEvent.CalculateThrowables);

            // Keys are copied before ClearLevel, so the same troopers can be assigned again
            // afterwards.
            var keyList = new List<string>();
            foreach (var trooper in teamModel.AssignedList)
            {
                keyList.Add(trooper.PlayerTrooper.TrooperKey);
            }
            dispatcher.Dispatch(GamePlayEvent.ClearLevel);

            foreach (var key in keyList)
            {
                teamModel.Assign(key);
            }
            dispatcher.Dispatch(GamePlayEvent.SetTimescale, 1);

            trackingService.Event("Level", "TryAgain", missionModel.CurrentLevel.Id.ToString());

            Release();
        }

        /// <summary>
        /// On a failed start, both listeners are removed, the lobby opens, the level is cleared and
        /// the retained command is released.
        /// </summary>
        private void OnLevelStartFailed()
        {
            dispatcher.RemoveListener(ServerResponseEvent.LevelStartSuccess, OnLevelStartSuccess);
            dispatcher.RemoveListener(ServerResponseEvent.LevelStartFailed, OnLevelStartFailed);

            dispatcher.Dispatch(SystemEvent.OpenLobby);
            dispatcher.Dispatch(GamePlayEvent.ClearLevel);
            Release();
        }
    }
}
