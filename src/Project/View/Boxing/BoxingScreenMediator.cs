/*
 * Drives the daily-reward boxing screen. A punch from the view is checked against the free-punch
 * state and coin price, then sent on as ServerEvent.DailyReward. The answer arrives on the shared
 * dispatcher as DailyRewardResponse, which starts the view's prize animation and stores the reward
 * key. When the view reports PunchDone, the reward panel opens with that stored key, so
 * OnDailyRewardResponse must run before OnPunchDone. Abort returns to the lobby after half a
 * second.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.DailyReward;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.Services.Vo.Response;
using Assets.Scripts.Project.View.Reward;
using JetBrains.Annotations;
using strange.extensions.dispatcher.eventdispatcher.api;
using TMPro;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Project.Utils;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.Boxing
{
    public class BoxingScreenMediator : strange.extensions.mediation.impl.EventMediator
    {
        /// <summary>
        /// Set by OnDailyRewardResponse and read by OnPunchDone; it stays null until a response has
        /// arrived.
        /// </summary>
        private string _rewardKey;

        [Inject]
        public BoxingScreenView view { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }

        [Inject]
        public IDailyRewardModel dailyRewardModel { get; set; }

        [Inject]
        public IWalletModel walletModel { get; set; }
        
        public override void OnRegister()
        {
            view.dispatcher.AddListener(BoxingScreenEvent.Abort, OnAbort);
            view.dispatcher.AddListener(BoxingScreenEvent.EffectSound, OnEffectSound);
            view.dispatcher.AddListener(BoxingScreenEvent.Punch, OnPunch);
            view.dispatcher.AddListener(BoxingScreenEvent.PunchDone, OnPunchDone);
            // Unlike the view events, the server response is heard on the shared dispatcher.
            dispatcher.AddListener(ServerResponseEvent.DailyRewardResponse, OnDailyRewardResponse);

            view.Setup(dailyRewardModel.GetDailyRewards());
            view.SetPunchCounter(playerModel.Settings.DailyRewardTime, dailyRewardModel.GetSpinDuration());
            // The paid punch button shows only while GetDailyRewardState is false. Its label is
            // the spin price followed by the coin sprite tag.
            view.PriceButton.SetActive(!dailyRewardModel.GetDailyRewardState());
            view.PriceButton.GetComponentInChildren<TextMeshProUGUI>(true).text = dailyRewardModel.GetSpinPrice() + "<sprite name=coin_yellow>";
            dispatcher.Dispatch(GamePlayEvent.BoxingState);
        }

        private void OnPunchDone(IEvent payload)
        {
            dispatcher.Dispatch(GamePlayEvent.PunchAnimationDone);
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new RewardPanelVo(_rewardKey));
            dispatcher.Dispatch(ServerResponseEvent.CloseLoadingPanel, false);
        }

        private void OnDailyRewardResponse(IEvent payload)
        {
            // A response without data is ignored, and the view and stored key stay unchanged.
            if (payload.data == null)
                return;

            try
            {
                var data = (DailyRewardResponseVo) payload.data;
                dispatcher.Dispatch(GamePlayEvent.BoxingPunch, data.Score);
                view.StartAnimation(dailyRewardModel.GetDailyRewardOrder(data.RewardKey));
                // For an unpaid punch, the price button and the free-punch countdown are refreshed
                // from the model.
                if (!data.Paid)
                {
                    view.PriceButton.SetActive(!dailyRewardModel.GetDailyRewardState());
                    view.SetPunchCounter(playerModel.Settings.DailyRewardTime, dailyRewardModel.GetSpinDuration());
                }

                
                _rewardKey = data.RewardKey;
                
                // The loading panel opened here is closed in OnPunchDone.
                dispatcher.Dispatch(ServerResponseEvent.OpenLoadingPanel, false);
            }
            catch
            {
                // Any exception in the block, including a failed cast of the payload or an error
                // in a view call, is reported as a response parsing error.
                dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.ResponseParsing);
            }
        }

        private void OnPunch(IEvent payload)
        {
            // Coins are checked only when GetDailyRewardState is false. A shortfall dispatches
            // WalletEvent.NotEnough, and no request is sent.
            if(!dailyRewardModel.GetDailyRewardState() && !walletModel.HasEnough(new CurrencyVo(CurrencyType.Coin, dailyRewardModel.GetSpinPrice())))
            {
                dispatcher.Dispatch(WalletEvent.NotEnough, PurchaseType.Coin);
                return;
            }
            dispatcher.Dispatch(ServerEvent.DailyReward);
        }

        private void OnEffectSound(IEvent payload)
        {
            var sound = (string) payload.data;
            dispatcher.Dispatch(AudioEvent.Play, sound);
        }

        private void OnAbort(IEvent payload)
        {
            StartCoroutine(ToLobby());
        }

        private IEnumerator ToLobby()
        {
            // Waits half a second before opening the lobby screen and signalling the return to the
            // lobby.
            yield return new WaitForSeconds(.5f);

            dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo {Name = "LobbyScreen"});
            dispatcher.Dispatch(GamePlayEvent.GoBackLobbyScreen);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(BoxingScreenEvent.Abort, OnAbort);
            view.dispatcher.RemoveListener(BoxingScreenEvent.EffectSound, OnEffectSound);
            view.dispatcher.RemoveListener(BoxingScreenEvent.Punch, OnPunch);
            view.dispatcher.RemoveListener(BoxingScreenEvent.PunchDone, OnPunchDone);
            dispatcher.RemoveListener(ServerResponseEvent.DailyRewardResponse, OnDailyRewardResponse);
        }
    }
}
