/*
 * Buys a grenade pack for coins through the backend. Execute takes the shop item id from the event
 * and checks that the wallet can cover the item's price in coins. If it can, a purchase request is
 * posted; otherwise the coin shop panel opens. The reply callback closes the loading panel. On
 * success it withdraws the price, adds the reward locally and dispatches a collectible event; on
 * failure it opens the coin shop and reports an error. The id is kept in _ammoId between Execute
 * and the callback.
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
    public class BuyGrenadeCommand : EventCommand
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
        /// Set in Execute and read again in OnBuyGrenade, so the reply handler looks up the same
        /// shop item the request was made for.
        /// </summary>
        private string _ammoId;

        #region Services 

        #endregion Services

        public override void Execute()
        {
            _ammoId = (string)evt.data;
            var shopItem = shopModel.GetById(_ammoId);
            var priceVo = new CurrencyVo();
            priceVo.Amount= (int)shopItem.Price;
            priceVo.CurrencyType = CurrencyType.Coin;
            // Tracking starts before the coin check, so Started is recorded even when the player
            // lacks coins and only the coin shop opens.
            trackingService.Event("BuyGrenade", "Started", shopItem.Reward.Amount.ToString());
            // This local check only decides whether to ask the server. The wallet is not changed
            // here, only after a successful reply.
            if (walletModel.HasEnough(priceVo))
            {
                PurchaseGrenade(_ammoId);
                
            }
            else
            {
                dispatcher.Dispatch(ScreenEvent.OpenPanel, new CoinShopPanelVo());
            }
        }

        private void PurchaseGrenade(string id)
        {
            // The loading panel opened here is closed first thing in OnBuyGrenade, on every reply.
            dispatcher.Dispatch(ServerResponseEvent.OpenLoadingPanel,true);

            var request = new RequestVo();
            var requestData = new BuyGrenadeRequestVo(id);
            request.SetData(requestData);
            request.Command = "/purchase/grenadePack";
            request.Type = RequestType.POST.ToString();
            request.Callback += OnBuyGrenade;
            backendService.Request(request);                        
        }

        private void OnBuyGrenade(RequestVo vo)
        {
            dispatcher.Dispatch(ServerResponseEvent.CloseLoadingPanel, true);
            // data starts empty, so the error reports below still carry a value if an exception
            // occurs before vo.Data is read.
            string data = string.Empty;

            try
            {
              
                Debug.Log($"-RESPONSED-: Buy grenade response json: {JsonConvert.SerializeObject(vo.Response)}");
                data = vo.Data;

                if (vo.Response.success)
                {
                    trackingService.Event("BuyGrenade", "Completed");
                    var shopItem = shopModel.GetById(_ammoId);

                    var priceVo = new CurrencyVo();
                    priceVo.Amount = (int)shopItem.Price;
                    priceVo.CurrencyType = CurrencyType.Coin;
                    // The price and the reward are applied only now, using the shop item looked up
                    // again by _ammoId. The coin price is withdrawn first, and then the reward is
                    // added in its own currency type.
                    walletModel.Withdraw(priceVo);

                    var reward = shopItem.Reward;
                    walletModel.Add(reward.CurrencyType, reward.Amount);                    

                    // Listeners receive the rewarded amount as Count, with the Grenade collectible
                    // type.
                    dispatcher.Dispatch(GamePlayEvent.SendCollectibleForPachute, new CollectItemData()
                    {
                        Count = reward.Amount,
                        Type = CollectibleType.Grenade,
                        Time = 1
                    });

                    Debug.Log($"Buy grenade success");

                }
                else
                {
                    trackingService.Event("BuyGrenade", "Error");
                    Debug.Log("Buy grenade error");
                    // An unsuccessful reply sends the player to the coin shop and reports the
                    // failure with the raw data and the response.
                    dispatcher.Dispatch(ScreenEvent.OpenPanel, new CoinShopPanelVo());
                    dispatcher.Dispatch(SystemEvent.ReportError, new ErrorReporter(ErrorCode.UnSuccessful, ErrorSource.BuyGrenade, data, vo.Response));
                }
            }
            catch (Exception e)
            {
                // Any exception while handling the reply, for example from a null Response or a
                // failed lookup, is raised as a parsing server error and reported with whatever
                // data was read.
                dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.ResponseParsing);
                dispatcher.Dispatch(SystemEvent.ReportError, new ErrorReporter(ErrorCode.ResponseParsing, ErrorSource.BuyGrenade, data, e));
            }
        }

    }
}
