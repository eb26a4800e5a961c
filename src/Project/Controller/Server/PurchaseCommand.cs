/*
 * Sends a completed store Product to the backend for checking and, once the server confirms it,
 * credits the matching reward locally. Execute takes the Product from the event data and passes it
 * to PurchaseCoin. PurchaseCoin opens the loading panel, parses the store receipt JSON for its
 * payload, and posts that payload to the backend together with the currency code, product id and
 * localized price. The backend then calls OnPurchaseCoin, which closes the panel. On success it
 * adds the reward to the wallet, sets RemoveAds and saves the game. Otherwise it tracks and
 * reports the error.
 */
using strange.extensions.command.impl;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Vo;
using UnityEngine;
using Newtonsoft.Json;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Core.Events;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Team;
using UnityEngine.Purchasing;
using Assets.Scripts.Service.Tracking;
using Assets.Scripts.Service.Purchase;
using Assets.Scripts.Project.Model.Wallet;

namespace Assets.Scripts.Project.Controller.Server
{
    public class PurchaseCommand : EventCommand
    {
        [Inject]
        public IBackendService backendService { get; set; }
        
        [Inject]
        public IPurchaseModel purchaseModel { get; set; }

        [Inject]
        public IWalletModel walletModel { get; set; }

        [Inject]
        public IPurchaseService purchaseService { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }
        
        [Inject]
        public ITrackingService trackingService { get; set; }

        public override void Execute()
        {
            // The event payload must be a UnityEngine.Purchasing Product; any other type throws an
            // InvalidCastException here, before the loading panel opens.
            Product purchaseItem = (Product)evt.data;

            PurchaseCoin(purchaseItem);
        }

        /// <summary>
        /// Works like PurchaseCoin, but posts to the iOS endpoint and uses the iOS tracking label
        /// when receipt parsing fails.
        /// </summary>
        private void PurchaseCoinIOS(Product purchaseProduct)
        {
            dispatcher.Dispatch(ServerResponseEvent.OpenLoadingPanel, true);

            try
            {
                var vo = new RequestVo();

                PurchaseRequestUnityVo purchaseRequestVo = JsonConvert.DeserializeObject<PurchaseRequestUnityVo>(purchaseProduct.receipt);

                var data = new PurchaseCoinRequestVo(purchaseRequestVo.Payload, purchaseProduct.metadata.isoCurrencyCode, purchaseProduct.definition.id, purchaseProduct.metadata.localizedPrice.ToString());
                vo.SetData(data);
                vo.Command = "purchase/ios";
                vo.Type = RequestType.POST.ToString();
                vo.Callback += OnPurchaseCoin;
                backendService.Request(vo);
            }
            catch (System.Exception)
            {
                trackingService.Event("PurchaseError", "Receipt Parsing IOS");
            }
        }

        private void PurchaseCoin(Product purchaseProduct)
        {
            // Opened before the receipt is parsed; in this command only OnPurchaseCoin closes it,
            // once the backend answers.
            dispatcher.Dispatch(ServerResponseEvent.OpenLoadingPanel, true);

            try
            {
                var vo = new RequestVo();

                // The receipt is a JSON string and only its Payload is forwarded; the other
                // request fields come from the Product's definition and metadata.
                PurchaseRequestUnityVo purchaseRequestVo = JsonConvert.DeserializeObject<PurchaseRequestUnityVo>(purchaseProduct.receipt);

                // The price is the decimal localizedPrice turned into text with ToString, so its
                // format follows the current culture.
                var data = new PurchaseCoinRequestVo(purchaseRequestVo.Payload, purchaseProduct.metadata.isoCurrencyCode, purchaseProduct.definition.id, purchaseProduct.metadata.localizedPrice.ToString());
                vo.SetData(data);
                vo.Command = "purchase/android";
                vo.Type = RequestType.POST.ToString();
                // Subscribed with +=, so OnPurchaseCoin receives this same RequestVo when the
                // backend finishes.
                vo.Callback += OnPurchaseCoin;
                backendService.Request(vo);
            }
            catch (System.Exception)
            {
                trackingService.Event("PurchaseError", "Receipt Parsing Android");
            }
        }

        private void OnPurchaseCoin(RequestVo vo)
        {
            // Closed before anything else so the panel goes away on every branch below, including
            // the catch.
            dispatcher.Dispatch(ServerResponseEvent.CloseLoadingPanel, true);

            // Starts empty so the error reports still have a value if an exception happens before
            // vo.Data is read.
            string json = string.Empty;

            try
            {
                Debug.Log("-RESPONSED-: Purchase coin response json: " + JsonConvert.SerializeObject(vo.Response));

                PurchaseResponseVo purchaseVo = vo.Response.GetData<PurchaseResponseVo>();

                json = vo.Data;

                // A PurchaseState of 0 is the only value treated as a completed purchase; for
                // example, a state of 1 goes to the error branch.
                if (purchaseVo.PurchaseState == 0)
                {

                    // The server's ProductId must match a local purchase entry; without one there
                    // is no reward to grant, so a PurchaseError is raised and nothing is saved.
                    PurchaseVo localPurchaseVo = this.purchaseModel.GetById(purchaseVo.ProductId);
                    if (localPurchaseVo == null)
                    {
                        this.dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.PurchaseError);
                        return;
                    }

                    this.walletModel.Add(localPurchaseVo.Reward.CurrencyType, localPurchaseVo.Reward.Amount);

                    // Every completed purchase turns on RemoveAds, whatever the product.
                    this.playerModel.Settings.RemoveAds = true;

                    // Dispatched after both the wallet and the settings change, so a single save
                    // covers both.
                    this.dispatcher.Dispatch(BaseGameEvent.SaveGame);
                }
                else
                {
                    trackingService.Event("PurchaseError", purchaseVo.ProductId);
                    dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.ServerError);
                    dispatcher.Dispatch(SystemEvent.ReportError, new Utils.ErrorReporter(ErrorCode.UnSuccessful, ErrorSource.Purchase, json, vo.Response));
                }
            }
            catch (System.Exception e)
            {
                // A parse failure is tracked with the raw response entity, then reported with the
                // caught exception instead of the response.
                trackingService.Event("PurchaseError", "Parsing", vo.Response.entity);
                dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.ResponseParsing);
                dispatcher.Dispatch(SystemEvent.ReportError, new Utils.ErrorReporter(ErrorCode.ResponseParsing, ErrorSource.Purchase, json, e));
            }
        }
    }
}
