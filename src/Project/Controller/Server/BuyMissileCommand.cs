/*
 * Buys a missile pack for coins through the backend. Execute stores the shop item id and opens the
 * coin shop when the wallet lacks the coin price. Otherwise PurchaseMissile tracks the start,
 * opens the loading panel and posts the id to the missile pack command. OnBuyMissile closes the
 * panel. On success it withdraws the coin price, adds the reward and dispatches MissileBought with
 * the reward amount; on failure it opens the coin shop.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Manager;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Model.Shop;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Project.Utils;
using Assets.Scripts.Project.View.CoinShop;
using Assets.Scripts.Service.Tracking;
using Newtonsoft.Json;
using strange.extensions.command.impl;
using System;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Server
{
    public class BuyMissileCommand : EventCommand
    {
        #region Models 
        [Inject]
        public IBackendService backendService { get; set; }
        [Inject]
        public ITrackingService trackingService { get; set; }
        [Inject]
        public IShopModel shopModel { get; set; }
        [Inject]
        public IWalletModel walletModel { get; set; }
        #endregion Models
        /// <summary>
        /// Kept between Execute and OnBuyMissile so the reply handler can find the same shop item
        /// the request was made for.
        /// </summary>
        private string _ammoId;

        #region Services 

        #endregion Services

        public override void Execute()
        {
            _ammoId = (string)evt.data;

            var shopItem = shopModel.GetById(_ammoId);
            var priceVo = new CurrencyVo();
            priceVo.Amount = (int)shopItem.Price;
            priceVo.CurrencyType = CurrencyType.Coin;
            // The wallet is only checked here, not changed. Started is tracked inside
            // PurchaseMissile, so nothing is tracked when coins are short.
            if (walletModel.HasEnough(priceVo))
            {
                PurchaseMissile(_ammoId);
            }
            else
            {
                dispatcher.Dispatch(ScreenEvent.OpenPanel, new CoinShopPanelVo());
            }
        }

        private void PurchaseMissile(string id)
        {
            trackingService.Event("BuyMissile", "Started");
            // This loading panel is closed at the start of OnBuyMissile, whatever the reply.
            dispatcher.Dispatch(ServerResponseEvent.OpenLoadingPanel,true);

            var request = new RequestVo();
            var requestData = new BuyGrenadeRequestVo(id);
            request.SetData(requestData);
            request.Command = "/purchase/missilePack";
            request.Type = RequestType.POST.ToString();
            request.Callback += OnBuyMissile;
            backendService.Request(request);
        }

        private void OnBuyMissile(RequestVo vo)
        {
            dispatcher.Dispatch(ServerResponseEvent.CloseLoadingPanel, true);
            try
            {
                Debug.Log($"-RESPONSED-: Buy missile response json: {JsonConvert.SerializeObject(vo.Response)}");

                if (vo.Response.success)
                {
                    trackingService.Event("BuyMissile", "Completed");
                    var shopItem = shopModel.GetById(_ammoId);

                    var priceVo = new CurrencyVo();
                    priceVo.Amount = (int)shopItem.Price;
                    priceVo.CurrencyType = CurrencyType.Coin;
                    // Wallet changes happen only after the server reports success. The coin price
                    // is withdrawn first, and then the reward is added in its own currency type.
                    walletModel.Withdraw(priceVo);

                    var reward = shopItem.Reward;
                    walletModel.Add(reward.CurrencyType, reward.Amount);
                    // Listeners get the number of missiles added as the event data.
                    dispatcher.Dispatch(GamePlayEvent.MissileBought, reward.Amount);

                    Debug.Log($"Buy missile success");
                }
                else
                {
                    trackingService.Event("BuyMissile", "Error");
                    Debug.Log("Buy missile error");
                    // A failed reply only opens the coin shop. Unlike the other commands' failure
                    // paths, no error report is dispatched here.
                    dispatcher.Dispatch(ScreenEvent.OpenPanel, new CoinShopPanelVo());
                }
            }
            catch (Exception)
            {
                // Any exception while handling the reply is raised only as a ServerError with
                // ResponseParsing; the exception itself is not passed on or reported.
                dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.ResponseParsing);
            }
        }

    }
}
