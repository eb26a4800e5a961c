/*
 * Runs one daily reward claim against the server. Execute reschedules the gift-ready notification
 * when the model reports the reward state as set, then posts a dailyreward request carrying a paid
 * flag and the current Unix time in milliseconds. OnDailyReward handles the reply: it withdraws
 * the spin price for paid claims or stores the server's reward time for free ones, then waits for
 * the punch animation. OnPunchAnimationDone grants the reward using the key and inventory id that
 * OnDailyReward saved in the two fields.
 */
using System;
using UnityEngine;
using strange.extensions.command.impl;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Services.Vo;
using Newtonsoft.Json;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Model.DailyReward;
using Assets.Scripts.Project.Services.Vo.Response;
using strange.extensions.dispatcher.eventdispatcher.api;
using Assets.Scripts.Core.Model;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Service.Localization;
using Assets.Scripts.Service.Tracking;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Services.Vo.Request;
using Assets.Scripts.Project.Utils;
using Assets.Scripts.Service.Notification;
using Assets.Scripts.Project.Model.Item;

namespace Assets.Scripts.Project.Controller.Server
{
    public class DailyRewardCommand : EventCommand
    {
        /// <summary>
        /// Filled only on a successful response and read when the punch animation finishes.
        /// </summary>
        private string _dailyRewardKey;
        private int _dailyRewardInventoryId;

        [Inject]
        public IBackendService backendService { set; get; }

        [Inject]
        public IDailyRewardModel dailyRewardModel { set; get; }
        
        [Inject]
        public IWalletModel walletModel { set; get; }

        [Inject]
        public IInventoryModel inventoryModel { set; get; }

        [Inject]
        public IItemModel itemModel { set; get; }

        [Inject]
        public ILocalizationService localizationService { set; get; }

        [Inject]
        public INotificationService notificationService { set; get; }

        [Inject]
        public ITrackingService trackingService { set; get; }

        public override void Execute()
        {
            dispatcher.Dispatch(ServerResponseEvent.OpenLoadingPanel, true);

            // When the state is set, the claim is sent as free (Paid is its negation) and the gift
            // reminder is rescheduled with the spin duration; otherwise the claim is paid and
            // notifications are left alone.
            if (dailyRewardModel.GetDailyRewardState())
            {
                // Cancelling id 1 before scheduling it again leaves one pending reminder under
                // that id.
                notificationService.Cancel(1);
                notificationService.Schedule(
                    1,
                    dailyRewardModel.GetSpinDuration(),
                    localizationService.GetText("GiftReadyMessage"));
            }

            // Milliseconds since the Unix epoch in UTC; a moment 90 seconds past the epoch gives
            // 90000.
            DateTime origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            long timestamp = (long)(DateTime.UtcNow - origin).TotalMilliseconds;

            RequestVo requestVo = new RequestVo();
            DailyRewardRequestVo dailyRewardRequestVo = new DailyRewardRequestVo()
            {
                Paid = !dailyRewardModel.GetDailyRewardState(),
                DailyRewardTime = timestamp
            };

            trackingService.Event("Punch", dailyRewardRequestVo.Paid ? "Started" : "StartedPaid");            

            requestVo.SetData(dailyRewardRequestVo);
            requestVo.Command = "dailyreward";
            requestVo.Type = RequestType.POST.ToString();
            requestVo.Callback += OnDailyReward;
            backendService.Request(requestVo);
        }

        private void OnDailyReward(RequestVo vo)
        {
            // Closed before anything can throw, so every outcome leaves the panel closed.
            dispatcher.Dispatch(ServerResponseEvent.CloseLoadingPanel, true);
            string payload = string.Empty;

            try
            {
                Debug.Log("-RESPONSED-: Daily reward json: " + JsonConvert.SerializeObject(vo.Response));

                var data = vo.Response.GetData<DailyRewardResponseVo>();
                payload = vo.Data;

                if (vo.Response.success)
                {
                    Debug.Log("Daiy reward success" + JsonConvert.SerializeObject(data));

                    // The spin price is withdrawn only after the server accepts a paid claim; a
                    // free claim stores the server's reward time instead.
                    if (data.Paid)
                    {
                        var coin = new CurrencyVo(CurrencyType.Coin, dailyRewardModel.GetSpinPrice());
                        walletModel.Withdraw(coin);
                    }
                    else
                    {
                        dailyRewardModel.SetDailyRewardTime(data.DailyRewardTime);
                    }
                    
                    dispatcher.Dispatch(ServerResponseEvent.DailyRewardResponse, data);
                    // Granting waits for the punch animation; the key and inventory id are saved
                    // here for that handler.
                    dispatcher.AddListener(GamePlayEvent.PunchAnimationDone, OnPunchAnimationDone);
                    _dailyRewardKey = data.RewardKey;
                    _dailyRewardInventoryId = data.InventoryId;

                    trackingService.Event("Punch", data.Paid ? "Completed" : "CompletedPaid");
                }
                else
                {
                    // An already-collected reply returns silently, with no response event,
                    // tracking or error report.
                    if (vo.Response.responseCode == ResponseCodes.DailyRewardAlreadyCollected)
                        return;

                    trackingService.Event("Punch", data.Paid ? "Error" : "ErrorPaid");                    
                    dispatcher.Dispatch(ServerResponseEvent.DailyRewardResponse);
                    dispatcher.Dispatch(SystemEvent.ReportError, new ErrorReporter(ErrorCode.UnSuccessful, ErrorSource.DailyReward, payload, vo.Response));
                }
            }
            catch (Exception e)
            {
                // Parsing or handling failures still dispatch DailyRewardResponse, without data,
                // after the error events.
                trackingService.Event("Punch", "ErrorParsing");
                dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.ResponseParsing);
                dispatcher.Dispatch(SystemEvent.ReportError, new ErrorReporter(ErrorCode.ResponseParsing, ErrorSource.DailyReward, payload, e.StackTrace));
                dispatcher.Dispatch(ServerResponseEvent.DailyRewardResponse);
            }
        }

        private void OnPunchAnimationDone(IEvent payload)
        {
            // Removed first so the grant happens once per command.
            dispatcher.RemoveListener(GamePlayEvent.PunchAnimationDone, OnPunchAnimationDone);
            var reward = dailyRewardModel.GetDailyRewardByKey(_dailyRewardKey);
            // An empty ItemKey marks a currency reward for the wallet; otherwise the item goes
            // into inventory under the server's id, and nothing is added when that id is 0.
            if (reward.ItemKey == string.Empty)
            {
                walletModel.Add(reward.CurrencyType, reward.RewardAmount);
            }
            else
            {
                if (_dailyRewardInventoryId != 0)
                    inventoryModel.Add(itemModel.GetByKey(reward.ItemKey), _dailyRewardInventoryId);
            }
        }
    }
}
