/*
 * Ends a successful run. On registration it reports success, freezes game time, fills the result
 * view from the game model and starts the view's animation. When the view reports a confirm, one
 * of two things happens. The player may see an interstitial ad, and once it closes the level is
 * cleared and the lobby opens. Otherwise a loading panel appears and the lobby opens after a short
 * delay. Game time goes back to normal speed when the mediator is removed.
 */
using System.Collections;
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Service.Ad.Enums;
using Assets.Scripts.Service.Ad.Interfaces;
using Assets.Scripts.Service.Tracking;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.View.Infinite
{
    public class InfiniteScreenMediator : EventMediator
    {
        [Inject] public InfiniteScreenView view { get; set; }
        [Inject] public ITrackingService trackingService { get; set; }
        [Inject] public IMissionModel missionModel { get; set; }
        [Inject] public IGameModel gameModel { get; set; }
        [Inject] public IAdService adService { get; set; }
        [Inject] public IPlayerModel playerModel { get; set; }
        public override void OnRegister()
        {
            view.dispatcher.AddListener(InfiniteScreenEvent.Confirm, OnConfirm);
            view.dispatcher.AddListener(InfiniteScreenEvent.PlayMusic, OnPlayMusic);
            dispatcher.Dispatch(GamePlayEvent.Successed);
            // A time scale of 0 pauses scaled-time gameplay, while the view's tweens run on
            // unscaled time so they still play; OnRemove sets the scale back to 1.
            dispatcher.Dispatch(GamePlayEvent.SetTimescale, 0);
            // StarCount and Score must be assigned before Come(), because it reads them to time
            // the star and score tweens; the medal and currency values are plain label setters and
            // can follow it.
            view.StarCount = (int) gameModel.StarCount;
            view.Score = (int) gameModel.GainedScore;
            view.LevelName = gameModel.SuccessLevel;
            view.Come();
            view.Medal = (int) gameModel.GainedMedal;
            view.SetCurrencyText(Enums.CurrencyType.Bullet, (int) gameModel.GainedBullet);
            view.SetCurrencyText(Enums.CurrencyType.Coin, (int) gameModel.GainedCoin);
        }

        private void OnPlayMusic(IEvent payload)
        {
            dispatcher.Dispatch(AudioEvent.Play, "missionComplete");
        }

        private void OnConfirm(IEvent payload)
        {
            // Players with RemoveAds set skip the ad and go straight to the loading path.
            if (!playerModel.Settings.RemoveAds)
            {
                // If the ad shows, leaving waits for AdClosed; if it does not, the code falls back
                // to the same loading path as ad-free players.
                if (adService.Show("Intersititial", AdShowType.Now))
                {
                    dispatcher.AddListener(AdEvent.AdClosed,OnAdClosed);
                }
                else
                {
                    dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo() {Name = "LoadingScreen"});
                    // The coroutine runs on a MonoBehaviour of the context view, so it is tied to
                    // that object's life rather than this mediator's.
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
            // The 0.3 s wait starts after the loading panel is requested, and only then are the
            // lobby and level-clear events sent.
            yield return new UnityEngine.WaitForSeconds(0.3f);
            dispatcher.Dispatch(SystemEvent.OpenLobby);
            dispatcher.Dispatch(GamePlayEvent.ClearLevel);
        }
        private void OnAdClosed(IEvent payload)
        {
            // Unsubscribes first so a later AdClosed from another ad does not run this exit again.
            dispatcher.RemoveListener(AdEvent.AdClosed,OnAdClosed);
            dispatcher.Dispatch(GamePlayEvent.ClearLevel);
            dispatcher.Dispatch(SystemEvent.OpenLobby);
        }

        public override void OnRemove()
        {
            dispatcher.Dispatch(GamePlayEvent.SetTimescale, 1);
            view.dispatcher.RemoveListener(InfiniteScreenEvent.Confirm, OnConfirm);
            view.dispatcher.RemoveListener(InfiniteScreenEvent.PlayMusic, OnPlayMusic);
        }
    }
}
