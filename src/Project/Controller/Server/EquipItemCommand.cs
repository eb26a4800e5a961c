/*
 * Equips an inventory item on the selected trooper through the server. Execute hides the trooper,
 * shows the loading panel and posts a giveitem request with the inventory id from the event data
 * and the trooper key. OnEquipItem then restores the view and dispatches either EquipItemSuccess
 * with the parsed response or an error report.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Project.Services.Vo.Response;
using Assets.Scripts.Project.Utils;
using Assets.Scripts.Project.View.Trooper;
using Assets.Scripts.Project.Enums;
using Newtonsoft.Json;
using strange.extensions.command.impl;
using System;
using UnityEngine;
using Assets.Scripts.Service.Tracking;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model;

namespace Assets.Scripts.Project.Controller.Server
{
    public class EquipItemCommand : EventCommand
    {
        [Inject]
        public ITeamModel teamModel { set; get; }

        [Inject]
        public IBackendService backendService { set; get; }
        
        [Inject]
        public IItemModel itemModel { set; get; }
        
        [Inject]
        public ITrackingService trackingService { set; get; }

        [Inject]
        public IInventoryModel inventoryModel { set; get; }

        public override void Execute()
        {
            dispatcher.Dispatch(TrooperRotateEvent.DisableTrooper);

            dispatcher.Dispatch(ServerResponseEvent.OpenLoadingPanel, true);

            // The tracked item key comes from the trooper's current WeaponInventoryId, looked up
            // before the request, not from the inventory id sent below.
            trackingService.Event("Give", "Item", teamModel.Selected.TrooperKey, inventoryModel.GetById(teamModel.Selected.WeaponInventoryId).ItemKey);

            // The event data must be a boxed int; any other type throws InvalidCastException here,
            // after the loading panel has already opened.
            int inventoryId = (int)evt.data;
            
            RequestVo vo = new RequestVo();
            GiveItemRequestVo giveItemVo = new GiveItemRequestVo(inventoryId, teamModel.Selected.TrooperKey);
            vo.SetData(giveItemVo);
            vo.Command = "giveitem";
            vo.Type = Services.Enum.RequestType.POST.ToString();
            vo.Callback += OnEquipItem;
            backendService.Request(vo);
        }

        private void OnEquipItem(RequestVo vo)
        {
            // Both view restores run before parsing, so the trooper reappears and the panel closes
            // on every outcome.
            dispatcher.Dispatch(TrooperRotateEvent.ShowTrooper);
            dispatcher.Dispatch(ServerResponseEvent.CloseLoadingPanel, true);
            string payload = string.Empty;

            try
            {
                Debug.Log("-RESPONSED-: Give itemresponse json: " + JsonConvert.SerializeObject(vo.Response));


                // Parsing precedes the success check, so a malformed response on either branch
                // goes to the catch block, which reports a parsing error.
                var data = vo.Response.GetData<GiveItemResponseVo>();
                payload = vo.Data;
                if (vo.Response.success)
                {
                    Debug.Log("Give item success" + JsonConvert.SerializeObject(data));
                    dispatcher.Dispatch(ServerResponseEvent.EquipItemSuccess, data);
                }
                else
                {
                    Debug.Log("Give item error");
                    dispatcher.Dispatch(SystemEvent.ReportError, new ErrorReporter(ErrorCode.UnSuccessful, Enums.ErrorSource.GiveItem, payload, vo.Response));
                }
            }
            catch (Exception e)
            {
                dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.ResponseParsing);
                dispatcher.Dispatch(SystemEvent.ReportError, new ErrorReporter(ErrorCode.ResponseParsing, Enums.ErrorSource.GiveItem, payload, e));
            }
        }
    }
}
