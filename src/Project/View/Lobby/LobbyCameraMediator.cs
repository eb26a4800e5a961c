/*
 * Mediates between the lobby camera view and the rest of the game through Strange IoC events.
 * OnRegister subscribes to the view's dispatcher for lobby clicks and to the shared dispatcher for
 * gameplay and screen events. It also publishes the view through viewModel and sets the boxing
 * marker from the daily reward state. Most click handlers become OpenPanel dispatches, which come
 * back through OnOpenPanel and set the camera state for that panel. _saveCameraState is shared by
 * the panel and blocking handlers, so unblocking the lobby restores the last remembered state.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.DailyReward;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.View;
using Assets.Scripts.Project.View.Reward;
using Assets.Scripts.Project.View.Team;
using Assets.Scripts.Project.View.TopBar;
using Assets.Scripts.Service;
using Assets.Scripts.Service.Authentication.Providers;
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.View.Lobby {

    /// <summary>
    /// Turns lobby camera view events into panel-opening dispatches, and changes camera state when
    /// panels open or close or the lobby is blocked.
    /// </summary>
    public class LobbyCameraMediator : EventMediator {
        /// <summary>
        /// The state restored on unblocking. SetPanelState writes it, and so does blocking from an
        /// unblocked state; it holds the enum default until either runs.
        /// </summary>
        private CameraState _saveCameraState;

        public LobbyCameraMediator() {}

        [Inject]
        public LobbyCameraView view {
            get; set;
        }

        [Inject]
        public ITeamModel teamModel {
            get;set;
        }

        [Inject]
        public IGameModel gameModel {
            get; set;
        }

        [Inject]
        public IViewModel viewModel {
            get;set;
        }

        [Inject]
        public IDailyRewardModel dailyRewardModel {
            get;set;
        }

        [Inject]
        public IScreenModel screenModel {
            get;set;
        }

        [Inject(ServiceType.Facebook)]
        public IAuthenticationProvider facebookProvider { get; set; }

        /// <summary>
        /// The Google Play provider, with which OnTopList starts a login.
        /// </summary>
        [Inject(ServiceType.GooglePlay)]
        public IAuthenticationProvider authProvider { get; set; }
        /// Called when the view is created
        public override void OnRegister() {

            // Implicit from MediationBinder
            view.dispatcher.AddListener(LobbyCameraEvent.ClearTopBar, OnClearTopBar);
            view.dispatcher.AddListener(LobbyCameraEvent.MapScreen, OnMapScreen);
            view.dispatcher.AddListener(LobbyCameraEvent.ClickedTrooper, OnClickedTrooper);
            view.dispatcher.AddListener(LobbyCameraEvent.ClickedTrooperInfo, OnTrooperInfo);
            view.dispatcher.AddListener(LobbyCameraEvent.MissionScreen, OnMissionSceen);
            view.dispatcher.AddListener(LobbyCameraEvent.BoxingScreen, OnBoxingScreen);
            view.dispatcher.AddListener(LobbyCameraEvent.CloseSelectTeamScreenElements, OnCloseSelectTeamScreenElements);
            view.dispatcher.AddListener(LobbyCameraEvent.TopList, OnTopList);

            // Listeners on the shared dispatcher follow, for gameplay and screen events raised
            // outside this view.
            dispatcher.AddListener(GamePlayEvent.GoSelectTeamScreen, OnGoSelectTeamScreen);
            dispatcher.AddListener(GamePlayEvent.GoBackLobbyScreen, OnGoBackLobbyScreen);
            dispatcher.AddListener(GamePlayEvent.GoBackMission, OnGoBackMission);
            dispatcher.AddListener(GamePlayEvent.BlockLobby, OnBlockLobby);
            dispatcher.AddListener(GamePlayEvent.ChangeCameraState, ChangeCameraStateByPayload);
            dispatcher.AddListener(ScreenEvent.OpenPanel, OnOpenPanel);
            dispatcher.AddListener(ScreenEvent.Back, OnBack);

            // From here on, other code reaches the camera view through viewModel.
            viewModel.LobbyCamera = view;
            CheckDailyRewardState();
        }

        private void OnTopList() {
            // Login starts only when neither provider is connected, and the top score panel opens
            // right away without waiting for it.
            if(!facebookProvider.Connected && !authProvider.Connected) {
                authProvider.Login();
            }
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new TopScorePanelVo());
        }

        private void OnBlockLobby(IEvent payload)
        {
            // The payload must carry a bool, or this cast throws.
            var isBlock = (bool) payload.data;
            if (isBlock)
            {
                // Saving only from a non-blocked state keeps repeated blocks from overwriting the
                // saved state: Movable, block, block, unblock returns to Movable.
                if (view.CurrentState != CameraState.Blocked) _saveCameraState = view._currentState;
                view.CurrentState = CameraState.Blocked;
            }
            else
            {
                // Restores whatever was saved last, which a panel opened while blocked may have
                // replaced.
                view.CurrentState = _saveCameraState;
            }
            
        }
        private void CheckDailyRewardState() {
            if(!dailyRewardModel.GetDailyRewardState()) view.BoxingMarker.DeActivate();
            else view.BoxingMarker.Activate();
        }

        private void OnCloseSelectTeamScreenElements(IEvent payload) {
            dispatcher.Dispatch(GamePlayEvent.CloseSelectTeamScreenElements);
        }

        public void ChangeCameraStateByPayload(IEvent payload) {
            // The payload must be a CameraState, and the saved state is left as it was.
            view.CurrentState = (CameraState)payload.data;
        }

        private void OnOpenPanel(IEvent payload)
        {
            // The payload must be an IPanelVo; panels opened from this mediator and from elsewhere
            // alike go through SetPanelState.
            SetPanelState((IPanelVo)payload.data);
        }

        private void OnBack()
        {
            // A panel opened over the screen (a shop, the profile) closes without a new OpenPanel, so
            // the camera takes the state of the panel left on top (the screen manager, listening
            // since the main scene, has already taken the closed one off the history).
            var history = screenModel.History;
            // An empty history leaves the camera unchanged.
            if (history.Count > 0) SetPanelState(history[history.Count - 1]);
        }

        private void SetPanelState(IPanelVo vo)
        {
            // Matches the panel name against ScreenType names. TeamScreen looks at the mission,
            // LobbyScreen frees the camera, and the listed shops and overlays block it. Any other
            // name, such as LevelScreen or BoxingScreen, changes neither the camera nor the saved
            // state. Each case also saves its new state, so a later unblock returns to it.
            switch(vo.Name) {
                case nameof(ScreenType.BulletShopScreen):
                    view.CurrentState = CameraState.Blocked;
                    _saveCameraState = view._currentState;
                break;
                case nameof(ScreenType.TeamScreen):
                    view.CurrentState = CameraState.LookingMission;
                    _saveCameraState = view._currentState;
                break;
                case nameof(ScreenType.TrooperScreen):
                    view.CurrentState = CameraState.Blocked;
                    _saveCameraState = view._currentState;
                    break;
                case nameof(ScreenType.CoinShopScreen):
                    view.CurrentState = CameraState.Blocked;
                    _saveCameraState = view._currentState;
                    break;
                case nameof(ScreenType.ProfileScreen):
                    view.CurrentState = CameraState.Blocked;
                    _saveCameraState = view._currentState;
                    break;
                case nameof(ScreenType.SettingsScreen):
                    view.CurrentState = CameraState.Blocked;
                    _saveCameraState = view._currentState;
                    break;
                case nameof(ScreenType.MedalShopScreen):
                    view.CurrentState = CameraState.Blocked;
                    _saveCameraState = view._currentState;
                    break;
                case nameof(ScreenType.ChatPanel):
                    view.CurrentState = CameraState.Blocked;
                    _saveCameraState = view._currentState;
                    break;
                case nameof(ScreenType.LoadingScreen):
                    view.CurrentState = CameraState.Blocked;
                    _saveCameraState = view._currentState;
                    break;
                case nameof(ScreenType.LobbyScreen):
                    view.CurrentState = CameraState.Movable;
                    _saveCameraState = view._currentState;
                    // The field of view is reset only on returning to the lobby screen.
                    view.FixFOV();
                    break;
            }
        }

        private void OnGoBackLobbyScreen(IEvent payload) {
            view.MapToLobby();
            // Rechecks the boxing marker on every return, not only at registration.
            CheckDailyRewardState();            
        }

        private void OnGoSelectTeamScreen(IEvent payload) {
            view.MapToMission();
        }

        private void OnMissionSceen(IEvent payload) {
            // Limits the top bar to the bullet element before opening TeamScreen, whose
            // OnOpenPanel then sets LookingMission.
            dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail, new[] { TopBarElements.Bullet });
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo{ Name = nameof(ScreenType.TeamScreen) });
        }

        private void OnClearTopBar(IEvent payload)
        {
            dispatcher.Dispatch(GamePlayEvent.HideFacebookButton);
            // An empty array leaves the top bar showing no elements.
            dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail, new TopBarElements[0]);
        }

        private void OnMapScreen(IEvent payload)
        {
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo {Name = nameof(ScreenType.LevelScreen)});
        }

        private void OnClickedTrooper(IEvent payload) {
            // The payload must be a TeamTrooperVo, and the whole vo, not only the selected
            // TrooperVo, is forwarded with MissionHover.
            TeamTrooperVo trooper = (TeamTrooperVo)payload.data;

            teamModel.Selected = trooper.TrooperVo;
            dispatcher.Dispatch(GamePlayEvent.MissionHover, trooper);
        }

        private void OnTrooperInfo(IEvent payload) {
            PlayerTrooperVo trooper = (PlayerTrooperVo)payload.data;
            // Maps the player trooper to the team trooper by key and clears
            // ShowActiveSellectTrooper before TrooperScreen opens, which in turn blocks the
            // camera.
            teamModel.Selected = teamModel.GetByKey(trooper.TrooperKey);
            gameModel.ShowActiveSellectTrooper = false;
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo { Name = nameof(ScreenType.TrooperScreen) });
        }

        private void OnGoBackMission(IEvent payload) {
            // Sets the state directly without saving it, so a later unblock returns to the
            // previously saved state.
            view.CurrentState = CameraState.LookingMission;
        }

        private void OnBoxingScreen(IEvent payload) {
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo { Name = nameof(ScreenType.BoxingScreen) });
        }

        /// Called when the view is destroyed
        public override void OnRemove() {

            // Implicit from MediationBinder
            view.dispatcher.RemoveListener(LobbyCameraEvent.ClearTopBar, OnClearTopBar);
            // Each subscription made in OnRegister is removed here, eight on the view dispatcher
            // and seven on the shared one, so the shared dispatcher keeps no handler of a removed
            // mediator.
            view.dispatcher.RemoveListener(LobbyCameraEvent.MapScreen, OnMapScreen);
            view.dispatcher.RemoveListener(LobbyCameraEvent.ClickedTrooper, OnClickedTrooper);
            view.dispatcher.RemoveListener(LobbyCameraEvent.ClickedTrooperInfo, OnTrooperInfo);
            view.dispatcher.RemoveListener(LobbyCameraEvent.MissionScreen, OnMissionSceen);
            view.dispatcher.RemoveListener(LobbyCameraEvent.BoxingScreen, OnBoxingScreen);
            view.dispatcher.RemoveListener(LobbyCameraEvent.CloseSelectTeamScreenElements, OnCloseSelectTeamScreenElements);
            view.dispatcher.RemoveListener(LobbyCameraEvent.TopList, OnTopList);

            dispatcher.RemoveListener(GamePlayEvent.GoSelectTeamScreen, OnGoSelectTeamScreen);
            dispatcher.RemoveListener(GamePlayEvent.GoBackLobbyScreen, OnGoBackLobbyScreen);
            dispatcher.RemoveListener(GamePlayEvent.GoBackMission, OnGoBackMission);
            dispatcher.RemoveListener(ScreenEvent.OpenPanel, OnOpenPanel);
            dispatcher.RemoveListener(ScreenEvent.Back, OnBack);
            dispatcher.RemoveListener(GamePlayEvent.BlockLobby, OnBlockLobby);
            dispatcher.RemoveListener(GamePlayEvent.ChangeCameraState, ChangeCameraStateByPayload);

    }
    }
}
