/*
 * Buys a bullet pack from the shop with coins. Execute stores the shop id from the event data and
 * checks the wallet against the item's price, then either posts a purchase/bullet request or opens
 * the coin shop panel. OnPurchaseBullet looks the item up again by the stored id. On success it
 * withdraws the price, adds the reward currency and dispatches SaveGame; on failure it opens the
 * coin shop and reports the error.
 */
using Assets.Scripts.Core.Events;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Model.Shop;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Project.Services.Vo.Request;
using Assets.Scripts.Project.Services.Vo.Response;
using Assets.Scripts.Project.Utils;
using Assets.Scripts.Service.Tracking;
using Assets.Scripts.Project.Enums;
using Newtonsoft.Json;
using strange.extensions.command.impl;
using System;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Server
{
    public class PurchaseBulletCommand : EventCommand
    {
        /// <summary>
        /// Kept in a field because the response callback receives only the RequestVo and needs the
        /// id to look the item up again.
        /// </summary>
        private string _bulletId;

        [Inject]
        public ITeamModel teamModel { set; get; }

        [Inject]
        public IBackendService backendService { set; get; }

        [Inject]
        public IShopModel shopModel { set; get; }

        [Inject]
        public IWalletModel walletModel { set; get; }

        [Inject]
        public ITrackingService trackingService { set; get; }

        public override void Execute()
        {
            _bulletId = (string)evt.data;
            var bulletVo = shopModel.GetById(_bulletId);
            var costVo = new CurrencyVo();
            // The price is charged in coins; the same cost is rebuilt in OnPurchaseBullet, so both
            // must change together.
            costVo.Amount = (int)bulletVo.Price;
            costVo.CurrencyType = CurrencyType.Coin;

            trackingService.Event("PurchaseBullet", "Started", bulletVo.Reward.Amount.ToString());

            // The local balance check only decides whether to contact the server; no coins are
            // taken until the server accepts.
            if (walletModel.HasEnough(costVo))
            {
                PurchaseBullet(_bulletId);
            }
            else
            {
                // With too few coins nothing is sent to the server; the coin shop panel opens
                // instead.
                dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo() { Name = "CoinShopScreen", RemoveAll = false, LayerIndex = 1 });
            }
        }

        private void PurchaseBullet(string id)
        {
            dispatcher.Dispatch(ServerResponseEvent.OpenLoadingPanel, true);

            RequestVo vo = new RequestVo();
            PurchaseBulletRequestVo purchaseBulletRequestVo = new PurchaseBulletRequestVo(id);
            vo.SetData(purchaseBulletRequestVo);
            vo.Command = "purchase/bullet";
            vo.Type = Services.Enum.RequestType.POST.ToString();
            vo.Callback += OnPurchaseBullet;
            backendService.Request(vo);
        }


        private void OnPurchaseBullet(RequestVo vo)
        {
            dispatcher.Dispatch(ServerResponseEvent.CloseLoadingPanel, true);
            string payload = string.Empty;

            try
            {
                Debug.Log("-RESPONSED-: Purchase bullet response json: " + JsonConvert.SerializeObject(vo.Response));

                payload = vo.Data;
                if (vo.Response.success)
                {
                    var bulletVo = shopModel.GetById(_bulletId);
                    var costVo = new CurrencyVo();
                    costVo.Amount = (int)bulletVo.Price;
                    costVo.CurrencyType = CurrencyType.Coin;

                    // Withdraw and Add run only here, after acceptance: for example, a price of 50
                    // and a reward of 100 change the wallet by -50 coins and +100 of the reward's
                    // currency type.
                    walletModel.Withdraw(costVo);

                    var rewardVo = bulletVo.Reward;
                    walletModel.Add(rewardVo.CurrencyType, rewardVo.Amount);
                    trackingService.Event("PurchaseBullet", "Completed", rewardVo.Amount.ToString());
                    // SaveGame is dispatched after both wallet changes.
                    dispatcher.Dispatch(BaseGameEvent.SaveGame);
                }
                else
                {
                    // A server rejection also opens the coin shop and files an error report with
                    // the request payload.
                    trackingService.Event("PurchaseBullet", "Error", vo.Response.errorMessage);
                    //Wrong coin count should redirect coin shop.
                    dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo() { Name = "CoinShopScreen", RemoveAll = false, LayerIndex = 1 });
                    dispatcher.Dispatch(SystemEvent.ReportError, new ErrorReporter(ErrorCode.UnSuccessful, ErrorSource.PurchaseBullet, payload, vo.Response));
                }

            }
            catch (Exception e)
            {
                // An exception after Withdraw leaves that withdrawal in place; the catch only
                // tracks and reports.
                trackingService.Event("PurchaseBullet", "Error", "Parsing");
                dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.ResponseParsing);
                dispatcher.Dispatch(SystemEvent.ReportError, new ErrorReporter(ErrorCode.ResponseParsing, ErrorSource.PurchaseBullet, payload, e));
            }
        }
    }
}
