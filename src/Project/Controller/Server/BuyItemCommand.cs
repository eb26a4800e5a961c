/*
 * Buys an item by key through the backend and adds the bought item to the inventory on success.
 * Execute opens the loading panel, tracks the start and posts the key. OnItemBought closes the
 * panel and reads a BuyItemResponse. It then either stores the item under the returned inventory
 * id and dispatches SuccessfullyBought, or dispatches BuyError and reports the failure. No local
 * coin check or wallet change happens in this command.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Project.Services.Vo.Response;
using Assets.Scripts.Project.Utils;
using Assets.Scripts.Service.Tracking;
using Newtonsoft.Json;
using strange.extensions.command.impl;
using System;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Server
{
    public class BuyItemCommand : EventCommand
    {
        #region Models  
        [Inject]
        public ITeamModel teamModel { get; set; }
        #endregion Models

        #region Services 
        [Inject]
        public IBackendService backendService { get; set; }
        [Inject]
        public IItemModel itemModel { get; set; }
        [Inject]
        public IInventoryModel inventoryModel { get; set; }
        [Inject]
        public ITrackingService trackingService { get; set; }
        #endregion services

        public override void Execute()
        {
            dispatcher.Dispatch(ServerResponseEvent.OpenLoadingPanel,true);
            // evt.data must be the item key string; it is used both as the request payload and as
            // the tracking label.
            var itemKey = (string)evt.data;

            trackingService.Event("BuyWeapon", "Started", itemKey);

            var request = new RequestVo();
            var requestData = new BuyItemRequestVo(itemKey);
            request.SetData(requestData);
            request.Command = "buy/item";
            request.Type = RequestType.POST.ToString();
            request.Callback += OnItemBought;
            backendService.Request(request);
        }

        private void OnItemBought(RequestVo vo)
        {
            dispatcher.Dispatch(ServerResponseEvent.CloseLoadingPanel, true);
            string data = string.Empty;
            try
            {
                Debug.Log($"-RESPONSED-: Buy item response json: {JsonConvert.SerializeObject(vo.Response)}");
                // The response data is parsed before success is checked, so an exception from
                // GetData goes to the catch block even when the reply was unsuccessful.
                var buyItemRespose = vo.Response.GetData<BuyItemResponse>();
                data = vo.Data;

                if (vo.Response.success)
                {
                    // The item is looked up by the key the server returned, not the key that was
                    // sent, and is stored with the inventory id the server assigned.
                    var item = itemModel.GetByKey(buyItemRespose.ItemKey);
                    inventoryModel.Add(item, buyItemRespose.InventoryId);
                    
                    // Completed is tracked with the item's MetaKey, while Started in Execute used
                    // the raw item key.
                    trackingService.Event("BuyWeapon", "Completed", item.MetaKey);
                    dispatcher.Dispatch(ServerEvent.SuccessfullyBought);

                  

                } else
                {
                    // Response code 411 ends handling quietly: no BuyError, log or error report is
                    // dispatched.
                    if (vo.Response.responseCode==411)
                    {
                        
                        return;
                    }
                    dispatcher.Dispatch(ServerEvent.BuyError);
                    Debug.Log("Buy item error");
                    dispatcher.Dispatch(SystemEvent.ReportError, new ErrorReporter(ErrorCode.UnSuccessful, ErrorSource.BuyItem, data, vo.Response));
                }
            }
            catch (Exception e)
            {
                // A parsing failure is raised as a server error and reported with the raw data
                // read so far and the exception.
                dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.ResponseParsing);
                dispatcher.Dispatch(SystemEvent.ReportError, new ErrorReporter(ErrorCode.ResponseParsing, ErrorSource.BuyItem, data, e));
            }
        }
    }
}
