/*
 * Connects the team-selection screen to the rest of the game through event dispatchers. OnRegister
 * subscribes to the view's button events and to global events, then sets up the top bar and the
 * cost label. In infinite mode it also requests a top list, whose success or failure response
 * fills or closes the view's leaderboard. The start event goes to NormalGame or InfiniteGame,
 * which check the assigned team (and, in normal mode, the wallet) and then start the level or
 * first ask for confirmation. OnRemove unsubscribes every handler that OnRegister added.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.InfiniteLevel;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.TopList;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.View.Lobby;
using Assets.Scripts.Project.View.TopBar;
using Assets.Scripts.Project.View.Trooper;
using Assets.Scripts.Service;
using Assets.Scripts.Service.Localization;
using Assets.Scripts.Service.Tracking;
using Assets.Scripts.Service.Authentication.Providers;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.View.Team
{
    public class TeamScreenMediator : EventMediator
    {
        [Inject]
        public TeamScreenView view { get; set; }

        [Inject]
        public ITeamModel teamModel { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }

        [Inject]
        public IInfiniteLevelModel infiniteLevelModel { get; set; }

        [Inject]
        public IWalletModel walletModel { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        [Inject]
        public IInventoryModel inventoryModel { get; set; }

        [Inject]
        public IBackendService backendService { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        [Inject]
        public ITopListModel topListModel { get; set; }

        [Inject(ServiceType.Facebook)]
        public IAuthenticationProvider facebookProvider { get; set; }

        [Inject(ServiceType.GooglePlay)]
        public IAuthenticationProvider authProvider { get; set; }

        public class SellectTrooperData
        {
            public TeamTrooperVo TrooperVo;
            public AssignedTrooperVo AssignedTrooper;
        }

        public override void OnRegister()
        {
            view.model.ChangeTopBar(new[] { TopBarElements.Bullet, TopBarElements.Settings, TopBarElements.Coin });
            view.dispatcher.AddListener(TeamScreenEvent.StartMission, OnStartGame);
            view.dispatcher.AddListener(TeamScreenEvent.Disband, OnDisband);
            view.dispatcher.AddListener(TeamScreenEvent.SellectTrooper, OnSellectTrooper);
            view.dispatcher.AddListener(TeamScreenEvent.Info, OnInfo);
            dispatcher.AddListener(GamePlayEvent.MissionHover, OnMissionHover);
            dispatcher.AddListener(GamePlayEvent.CloseSelectTeamScreenElements, OnCloseElements);
            dispatcher.AddListener(ServerResponseEvent.TopListSuccess, Init);
            dispatcher.AddListener(ServerResponseEvent.TopListFailed, OnTopListFailed);
            // A delay of 0 makes Hide snap every element to zero scale at once, so the 0.3 s
            // opening animation always starts from nothing.
            view.OnEnter(0);
            dispatcher.Dispatch(TrooperRotateEvent.DisableTrooper);
            if (gameModel.GameType == GameType.Infinite)
            {
                // Logs in through the Google Play provider only when neither the Facebook nor the
                // Google Play provider is connected.
                if (!facebookProvider.Connected && !authProvider.Connected)
                {
                    authProvider.Login();
                }
                // Infinite levels have no entry cost, and a TotalCost of 0 clears the cost label
                // instead of showing a number.
                view.TotalCost = 0;
                // The result arrives through the TopListSuccess and TopListFailed listeners
                // registered above, which call Init or OnTopListFailed.
                dispatcher.Dispatch(ServerEvent.TopList, infiniteLevelModel.CurrentLevel.Id);
            }
            else
            {
                view.TotalCost = missionModel.CurrentLevel.Cost.Amount;
                // Normal missions have no leaderboard, so the panel that holds the score rows is
                // hidden; only Init turns it back on.
                view.TopScoreContain.parent.gameObject.SetActive(false);
            }
        }

        private void OnTopListFailed()
        {
            view.CloseTopList();
        }

        /// <summary>
        /// Handler for TopListSuccess. It re-enables the leaderboard panel, asks for the first 3
        /// entries and the player's own entry for the current infinite level, and passes the level
        /// id on as the number shown in the subtitle.
        /// </summary>
        public void Init()
        {
            view.TopScoreContain.parent.gameObject.SetActive(true);
            List<TopListVo> topList = topListModel.GetFirstNElementByLevelId(3, infiniteLevelModel.CurrentLevel.Id);
            TopListVo userScore = topListModel.GetUserScoreById(infiniteLevelModel.CurrentLevel.Id);
            view.UpdateList(topList, infiniteLevelModel.CurrentLevel.Id, userScore);
        }

        private void OnSellectTrooper()
        {
            // Only relays the view's click as a global RandomSellectTrooper event and takes no
            // action itself.
            dispatcher.Dispatch(GamePlayEvent.RandomSellectTrooper);
        }

        /// <summary>
        /// Opens the selected trooper's screen as the lobby's trooper info does, without the
        /// select button.
        /// </summary>
        private void OnInfo()
        {
            // Set to false here and to true in OnMissionHover, so the same TrooperScreen panel is
            // configured by whichever path opened it.
            gameModel.ShowActiveSellectTrooper = false;
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo { Name = "TrooperScreen" });
        }

        private void OnCloseElements(IEvent payload)
        {
            view.Hide();
        }

        /// <summary>
        /// Closes the hover menu first, then unassigns the currently selected trooper by its key.
        /// This requires teamModel.Selected to be set when the eject button is pressed.
        /// </summary>
        private void OnDisband(IEvent payload)
        {
            view.CloseHover();
            teamModel.UnAssign(teamModel.Selected.TrooperKey);
            dispatcher.Dispatch(TrooperEvent.DisbandTrooper);
        }

        private void OnMissionHover(IEvent payload)
        {
            // The payload data must be a TeamTrooperVo, or the cast throws. The trooper is sent
            // out before the panel opens, so the panel receives it.
            dispatcher.Dispatch(TrooperEvent.ChangeTrooperVo, (TeamTrooperVo)payload.data);
            gameModel.ShowActiveSellectTrooper = true;
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo { Name = "TrooperScreen" });
        }

        private void OnStartGame(IEvent payload)
        {
            Debug.Log(gameModel.GameType);
            // Any game type other than Normal takes the infinite path.
            if (gameModel.GameType == GameType.Normal)
            {
                NormalGame();
            }
            else
            {
                InfiniteGame();
            }
        }

        /// <summary>
        /// The checks run in a fixed order: an empty team stops with a warning, a short wallet
        /// raises NotEnough for bullets, and a team below MaxTrooper asks for confirmation. Because
        /// the cost is checked before the prompt, confirming a short team cannot bypass the wallet
        /// check.
        /// </summary>
        private void NormalGame()
        {
            if (teamModel.AssignedList.Count == 0)
            {
                Debug.LogWarning("At least you have to choose 1 trooper.");
                return;
            }

            if (!walletModel.HasEnough(missionModel.CurrentLevel.Cost))
            {
                dispatcher.Dispatch(WalletEvent.NotEnough, PurchaseType.Bullet);
                return;
            }

            if (teamModel.AssignedList.Count < missionModel.CurrentLevel.MaxTrooper)
            {
                // This local is captured by both lambdas. Each callback writes its own state into
                // it before dispatching, so the value sent is always the one set just before.
                CameraState cameraState;
                string description = localizationService.GetText("InsufficientTrooper");
                // The localized template takes {0} as the level's trooper limit and {1} as the
                // assigned count; for example, a limit of 4 with 2 assigned fills in 4 and 2.
                description = string.Format(description, missionModel.CurrentLevel.MaxTrooper, teamModel.AssignedList.Count);
                string title = localizationService.GetText("Warning");
                var confirmVo = new ConfirmPanelVo
                {
                    Name = "ConfirmPanel",
                    NotCancellable = true,
                    Title = title,
                    Description = description,
                    OnCancel = () =>
                    {
                        cameraState = CameraState.LookingMission;
                        dispatcher.Dispatch(GamePlayEvent.ChangeCameraState, cameraState);
                    },
                    OnConfirm = () =>
                    {
                        dispatcher.Dispatch(ServerEvent.StartLevel);
                        dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo { Name = "LoadingScreen" });
                    }
                };
                // The camera is set to Blocked before the dialog opens. OnCancel returns it to
                // LookingMission, while OnConfirm leaves it blocked and goes on to the loading
                // screen.
                cameraState = CameraState.Blocked;
                dispatcher.Dispatch(GamePlayEvent.ChangeCameraState, cameraState);
                dispatcher.Dispatch(ScreenEvent.OpenPanel, confirmVo);
            }
            else
            {
                dispatcher.Dispatch(ServerEvent.StartLevel);
                dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo { Name = "LoadingScreen" });
            }
        }

        /// <summary>
        /// Works like NormalGame, but with no wallet check. It reads the trooper limit from the
        /// infinite level and dispatches StartInfiniteLevel instead of StartLevel.
        /// </summary>
        private void InfiniteGame()
        {
            if (teamModel.AssignedList.Count == 0)
            {
                Debug.LogWarning("At least you have to choose 1 trooper.");
                return;
            }

            if (teamModel.AssignedList.Count < infiniteLevelModel.CurrentLevel.MaxTrooper)
            {
                CameraState cameraState;
                string description = localizationService.GetText("InsufficientTrooper");
                description = string.Format(description, infiniteLevelModel.CurrentLevel.MaxTrooper, teamModel.AssignedList.Count);
                string title = localizationService.GetText("Warning");
                var confirmVo = new ConfirmPanelVo
                {
                    Name = "ConfirmPanel",
                    NotCancellable = true,
                    Title = title,
                    Description = description,
                    OnCancel = () =>
                    {
                        cameraState = CameraState.LookingMission;
                        dispatcher.Dispatch(GamePlayEvent.ChangeCameraState, cameraState);
                    },
                    OnConfirm = () =>
                    {
                        dispatcher.Dispatch(ServerEvent.StartInfiniteLevel);
                        dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo { Name = "LoadingScreen" });
                    }
                };
                cameraState = CameraState.Blocked;
                dispatcher.Dispatch(GamePlayEvent.ChangeCameraState, cameraState);
                dispatcher.Dispatch(ScreenEvent.OpenPanel, confirmVo);
            }
            else
            {
                dispatcher.Dispatch(ServerEvent.StartInfiniteLevel);
                dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo { Name = "LoadingScreen" });
            }
        }

        /// <summary>
        /// Removes the same eight listeners added in OnRegister, four on the view's dispatcher and
        /// four on the shared one.
        /// </summary>
        public override void OnRemove()
        {
            dispatcher.RemoveListener(GamePlayEvent.CloseSelectTeamScreenElements, OnCloseElements);
            dispatcher.RemoveListener(ServerResponseEvent.TopListSuccess, Init);
            view.dispatcher.RemoveListener(TeamScreenEvent.StartMission, OnStartGame);
            view.dispatcher.RemoveListener(TeamScreenEvent.Disband, OnDisband);
            dispatcher.RemoveListener(GamePlayEvent.MissionHover, OnMissionHover);
            dispatcher.RemoveListener(ServerResponseEvent.TopListFailed, OnTopListFailed);
            view.dispatcher.RemoveListener(TeamScreenEvent.SellectTrooper, OnSellectTrooper);
            view.dispatcher.RemoveListener(TeamScreenEvent.Info, OnInfo);
        }
    }
}
