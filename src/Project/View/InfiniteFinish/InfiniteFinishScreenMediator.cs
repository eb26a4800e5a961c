/*
 * Runs the end-of-run screen. It fills the view from the game model's finish data and restarts the
 * game on TryAgain. On Confirm it leaves for the lobby, either after an interstitial ad closes or
 * after a loading panel and a short delay. A flag ignores further Confirm events once an ad has
 * been shown.
 */
using System.Collections;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.View.InfiniteFinish;
using Assets.Scripts.Service.Ad.Enums;
using Assets.Scripts.Service.Ad.Interfaces;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Project.View.InfiniteFinish
{
    public class InfiniteFinishScreenMediator : EventMediator
    {
        [Inject] public InfiniteFinishScreenView view { get; set; }
        [Inject] public IGameModel gameModel { get; set; }
        [Inject] public IAdService adService { get; set; }
        [Inject] public IPlayerModel playerModel { get; set; }
        [Inject] public ITeamModel teamModel { get; set; }
        /// <summary>
        /// Set only when an ad is shown, and reset in OnRegister so each new registration starts
        /// unlocked.
        /// </summary>
        private bool confirmClicked;
        public override void OnRegister()
        {
            view.dispatcher.AddListener(InfiniteFinishScreenEvent.Confirm,OnConfirm);
            view.dispatcher.AddListener(InfiniteFinishScreenEvent.TryAgain,OnTryAgain);
            view.Init(gameModel.InfiniteFinishVo);
            confirmClicked = false;
        }

        private void OnTryAgain()
        {
            // Restart is dispatched without changing the time scale or showing an ad.
            dispatcher.Dispatch(GamePlayEvent.Restart);
        }

        void OnConfirm(IEvent payload)
        {
            if (confirmClicked)
            {
                return;
            }
            if (!playerModel.Settings.RemoveAds)
            {
                // When the ad shows, the lobby is opened from OnAdClosed; a failed show falls back
                // to the loading path.
                if (adService.Show("Intersititial", AdShowType.Now))
                {
                    confirmClicked = true;
                    dispatcher.AddListener(AdEvent.AdClosed,OnAdClosed);
                }
                else
                {
                    dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo() {Name = "LoadingScreen"});
                    contextView.GetComponent<UnityEngine.MonoBehaviour>().StartCoroutine(QuitInner());
                }
            }
            else
            {
                dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo() {Name = "LoadingScreen"});
                contextView.GetComponent<UnityEngine.MonoBehaviour>().StartCoroutine(QuitInner());
            }
        }
        
        private IEnumerator QuitInner()
        {
            // Waits 0.3 s after the loading panel is requested, then opens the lobby and clears
            // the level.
            yield return new UnityEngine.WaitForSeconds(0.3f);
            dispatcher.Dispatch(SystemEvent.OpenLobby);
            dispatcher.Dispatch(GamePlayEvent.ClearLevel);
        }
        private void OnAdClosed(IEvent payload)
        {
            // Unsubscribes before dispatching so a later AdClosed cannot repeat the exit; here the
            // level is cleared before the lobby opens, the reverse of QuitInner's order.
            dispatcher.RemoveListener(AdEvent.AdClosed,OnAdClosed);
            dispatcher.Dispatch(GamePlayEvent.ClearLevel);
            dispatcher.Dispatch(SystemEvent.OpenLobby);
        }


        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(InfiniteFinishScreenEvent.TryAgain,OnTryAgain);
            view.dispatcher.RemoveListener(InfiniteFinishScreenEvent.Confirm,OnConfirm);
        }
    }
}
