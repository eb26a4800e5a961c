/*
 * Drives the level-failed screen. On register it plays the view's sound, records a
 * "Level"/"Failed" tracking event with the current level id, shows the fail reason and sets the
 * game timescale to 0. On remove the timescale goes back to 1. Quitting opens a loading screen and
 * dispatches QuitLevel. If the player has not removed ads and an interstitial is shown, both steps
 * wait until the ad closes. Try again opens the loading screen and dispatches TryAgain.
 */
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Core.Manager.Bundle;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.Manager.Scene;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.View.TopBar;
using Assets.Scripts.Service.Ad.Enums;
using Assets.Scripts.Service.Ad.Interfaces;
using Assets.Scripts.Service.Localization;
using Assets.Scripts.Service.Tracking;
using Assets.Scripts.Project.Model;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using Assets.Scripts.Service.User;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.Fail
{
    public class FailScreenMediator : EventMediator
    {
        [Inject] public FailScreenView view { get; set; }
        [Inject] public IBundleModel bundleModel { get; set; }
        [Inject] public ISceneModel sceneModel { get; set; }
        [Inject] public ITeamModel teamModel { get; set; }
        [Inject] public IMissionModel missionModel { get; set; }
        [Inject] public IWalletModel walletModel { get; set; }
        [Inject] public ITrackingService trackingService { get; set; }
        [Inject] public IAdService adService { get; set; }
        [Inject] public ILocalizationService localizationService { get; set; }
        [Inject] public IPlayerModel playerModel { get; set; }
        [Inject] public IGameModel gameModel { get; set; }
        
        public override void OnRegister()
        {
            view.AudioSource.Play();
            
            view.dispatcher.AddListener(FailScreenEvent.TryAgain, OnTryAgain);
            view.dispatcher.AddListener(FailScreenEvent.QuitGame, OnQuitGame);
            trackingService.Event("Level", "Failed", missionModel.CurrentLevel.Id.ToString());
            
            view.SetFailInfo(gameModel.FailType);
            
            // Sets the timescale to 0 while the screen is open. OnRemove restores it to 1.
            dispatcher.Dispatch(GamePlayEvent.SetTimescale, 0);
        }

        private void OnQuitGame(IEvent payload)
        {
            // Players with RemoveAds set skip the ad and quit at once, as in the else branch.
            if (!playerModel.Settings.RemoveAds)
            {
                // If Show returns true, quitting waits for AdClosed. If it returns false, no ad
                // was shown and the quit happens straight away.
                if (adService.Show("Intersititial", AdShowType.Timer))
                {
                    dispatcher.AddListener(AdEvent.AdClosed, OnAdClosed);
                }
                else
                {
                    dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo() {Name = "LoadingScreen"});
                    dispatcher.Dispatch(ServerEvent.QuitLevel);
                }
            }
            else
            {
                dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo() {Name = "LoadingScreen"});
                dispatcher.Dispatch(ServerEvent.QuitLevel);
            }
        }

        private void OnAdClosed(IEvent payload)
        {
            // Removes this listener first, so a later AdClosed cannot open the loading screen or
            // quit the level a second time.
            dispatcher.RemoveListener(AdEvent.AdClosed, OnAdClosed);
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo() {Name = "LoadingScreen"});
            dispatcher.Dispatch(ServerEvent.QuitLevel);
        }

        private void OnTryAgain(IEvent payload)
        {
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo() {Name = "LoadingScreen"});
            dispatcher.Dispatch(GamePlayEvent.TryAgain);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(FailScreenEvent.TryAgain, OnTryAgain);
            view.dispatcher.RemoveListener(FailScreenEvent.QuitGame, OnQuitGame);
            // Sets the timescale back to 1, undoing the 0 set in OnRegister.
            dispatcher.Dispatch(GamePlayEvent.SetTimescale, 1);
        }
    }
}
