/*
 * Runs the level success screen. On registration it signals success, sets the timescale to 0,
 * tracks the level, passes stars, score, level name and rewards to the view, and starts the view's
 * reveal. The first confirm returns to the lobby: it waits for an interstitial ad to close if one
 * is shown, or otherwise opens a loading panel and then the lobby after a short delay. OnRemove
 * restores the timescale to 1 and unsubscribes.
 */
using System.Collections;
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Service.Ad;
using Assets.Scripts.Service.Ad.Enums;
using Assets.Scripts.Service.Ad.Interfaces;
using Assets.Scripts.Service.Tracking;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.View.Success
{
    public class SuccessScreenMediator : EventMediator
    {
        /// <summary>
        /// Stops repeated confirms from acting more than once. It is set on every path through
        /// OnConfirm and cleared only in OnRegister.
        /// </summary>
        bool confirmClicked;

        [Inject]
        public SuccessScreenView view { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        [Inject]
        public IAdService adService { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(SuccessScreenEvent.Confirm, OnConfirm);
            view.dispatcher.AddListener(SuccessScreenEvent.PlayMusic, OnPlayMusic);

            dispatcher.Dispatch(GamePlayEvent.Successed);
            dispatcher.Dispatch(GamePlayEvent.SetTimescale, 0);

            trackingService.Event("Level", "Succeed", missionModel.CurrentLevel.Id + "");
            // StarCount must be set before Come, because Come computes all its animation delays
            // from it.
            view.StarCount = (int) gameModel.StarCount;
            view.Score = (int) gameModel.GainedScore;
            view.LevelName = gameModel.SuccessLevel;
            confirmClicked = false;

            view.Come();

            // These are written after Come, but Come has already scaled the reward items to zero,
            // so the labels stay hidden until the reveal.
            view.Medal = (int) gameModel.GainedMedal;
            view.SetCurrencyText(CurrencyType.Bullet, (int) gameModel.GainedBullet);
            view.SetCurrencyText(CurrencyType.Coin, (int) gameModel.GainedCoin);
        }

        private void OnPlayMusic(IEvent obj)
        {
            dispatcher.Dispatch(AudioEvent.Play, "missionComplete");
        }

        void OnConfirm(IEvent payload)
        {
            if (confirmClicked)
                return;

            // There are three outcomes: the ad is shown and the lobby opens when it closes; the ad
            // is not shown; or ads are removed. The last two share the loading panel and delayed
            // quit.
            if (!playerModel.Settings.RemoveAds)
            {
                if (adService.Show("Intersititial", AdShowType.Now))
                {
                    confirmClicked = true;
                    // The listener goes on the global dispatcher and OnAdClosed removes it, so it
                    // fires once per shown ad.
                    dispatcher.AddListener(AdEvent.AdClosed, OnAdClosed);
                }
                else
                {
                    confirmClicked = true;
                    dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo {Name = "LoadingScreen"});

                    // The coroutine runs on the context view's component, so its lifetime follows
                    // that object rather than this mediator's.
                    contextView.GetComponent<MonoBehaviour>().StartCoroutine(QuitInner());
                }
            }
            else
            {
                confirmClicked = true;
                dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo {Name = "LoadingScreen"});

                contextView.GetComponent<MonoBehaviour>().StartCoroutine(QuitInner());
            }
        }

        IEnumerator QuitInner()
        {
            // Waits 0.3 seconds after the loading panel opens before the lobby opens and the level
            // is cleared.
            yield return new WaitForSeconds(0.3f);
            dispatcher.Dispatch(SystemEvent.OpenLobby);
            dispatcher.Dispatch(GamePlayEvent.ClearLevel);
        }

        private void OnAdClosed(IEvent payload)
        {
            // The listener is removed first so that this handler runs only once.
            dispatcher.RemoveListener(AdEvent.AdClosed, OnAdClosed);

            // This path clears the level before opening the lobby, while QuitInner opens the lobby
            // first.
            dispatcher.Dispatch(GamePlayEvent.ClearLevel);
            dispatcher.Dispatch(SystemEvent.OpenLobby);
        }

        public override void OnRemove()
        {
            dispatcher.Dispatch(GamePlayEvent.SetTimescale, 1);
            view.dispatcher.RemoveListener(SuccessScreenEvent.Confirm, OnConfirm);
            view.dispatcher.RemoveListener(SuccessScreenEvent.PlayMusic, OnPlayMusic);
        }
    }
}
