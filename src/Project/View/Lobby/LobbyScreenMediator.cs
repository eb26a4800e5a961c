/*
 * Mediates the lobby screen. On registration it requests the lobby top bar elements, wires the
 * view's button events, marks no level as running, sends the trooper, loading panel and music
 * events, and opens the level up panel if flagged. Button events become panel, sound, quit or
 * Facebook login requests. The Facebook button is shown while the account is unlinked and is
 * disabled once a link succeeds.
 */
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.View.TopBar;
using Assets.Scripts.Project.View.Trooper;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using Assets.Scripts.Service;
using Assets.Scripts.Service.Authentication.Providers;
using Assets.Scripts.Service.Chat;

namespace Assets.Scripts.Project.View.Lobby
{
    public class LobbyScreenMediator : EventMediator
    {
        [Inject]
        public LobbyScreenView view { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }

        
        [Inject]
        public ISocketService socketService { get; set; }

        [Inject(ServiceType.Facebook)]
        public IAuthenticationProvider authenticationService { get; set; }
        
        public override void OnRegister()
        {
            dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail,
                new[]
                {
                    TopBarElements.Profile, TopBarElements.Medal, TopBarElements.Bullet, TopBarElements.Coin,
                    TopBarElements.Settings
                });
            view.dispatcher.AddListener(LoobyScreenEvent.Chat, OnChat);
            dispatcher.AddListener(GamePlayEvent.HideFacebookButton, OnHideFacebookButton);
            view.dispatcher.AddListener(LoobyScreenEvent.GameStart, OnGameStart);
            view.dispatcher.AddListener(LoobyScreenEvent.EffectSound, OnEffectSound);
            view.dispatcher.AddListener(LoobyScreenEvent.Facebook, OnFacebook);
            view.dispatcher.AddListener(LoobyScreenEvent.Quit, OnQuit);
            gameModel.LevelRunning = false;
            dispatcher.Dispatch(TrooperRotateEvent.DisableTrooper);
            dispatcher.Dispatch(ServerResponseEvent.CloseLoadingPanel);
            dispatcher.Dispatch(GamePlayEvent.PlaySong);

            if (gameModel.LevelUp)
            {
                dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo { Name = "LevelUpScreen" });
                // Cleared right after opening, so the level up panel appears only once per level
                // up.
                gameModel.LevelUp = false;
            }

            if (!playerModel.Settings.ConnectedFb)
            {
                // Added only when unlinked; OnLoggedIn removes it after the first success.
                dispatcher.AddListener(ServerResponseEvent.LinkFacebookSuccess, OnLoggedIn);
                view.ShowFacebookButton();
            }

            else
            {
                view.DisableFacebookButton();
            }
        }

        private void OnHideFacebookButton()
        {
            view.HideFacebookButton();
        }

        private void OnChat(IEvent payload)
        {
            // Without a socket connection the chat tap is ignored; otherwise the chat panel opens
            // on layer 0 with RemoveAll set.
            if (!socketService.Connected)
            {
                return;
            }
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo { Name = "ChatPanel", RemoveAll = true, LayerIndex = 0 });
        }

        private void OnFacebook()
        {
            // Starts login on the provider injected for the Facebook service; the button is
            // disabled only when LinkFacebookSuccess arrives.
            authenticationService.Login();
        }

        private void OnLoggedIn()
        {
            dispatcher.RemoveListener(ServerResponseEvent.LinkFacebookSuccess, OnLoggedIn);
            view.DisableFacebookButton();
        }

        private void OnEffectSound(IEvent payload)
        {
            // The view sends the sound name as a string; a payload of another type makes this cast
            // throw.
            string soundName = (string)payload.data;
            dispatcher.Dispatch(AudioEvent.Play, soundName);
        }

        private void OnQuit(IEvent payload)
        {
            dispatcher.Dispatch(SystemEvent.Quit);
        }

        private void OnGameStart(IEvent payload)
        {
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo { Name = "LevelScreen" });
        }

        public override void OnRemove()
        {   
            dispatcher.RemoveListener(GamePlayEvent.HideFacebookButton, OnHideFacebookButton);
            // Removes the link listener, which stays registered if no link succeeded while the
            // screen was open.
            dispatcher.RemoveListener(ServerResponseEvent.LinkFacebookSuccess, OnLoggedIn);
            view.dispatcher.RemoveListener(LoobyScreenEvent.GameStart, OnGameStart);
            view.dispatcher.RemoveListener(LoobyScreenEvent.EffectSound, OnEffectSound);
            view.dispatcher.RemoveListener(LoobyScreenEvent.Facebook, OnFacebook);
            view.dispatcher.RemoveListener(LoobyScreenEvent.Quit, OnQuit);
            view.dispatcher.RemoveListener(LoobyScreenEvent.Chat, OnChat);
        }
    }
}
