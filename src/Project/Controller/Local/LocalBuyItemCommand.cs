/*
 * Offline purchase. It takes an item key from the event data, adds that item to the inventory with
 * a random number as the second argument, and reports success. No wallet or backend call is
 * involved.
 */
using UnityEngine;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Project.Services.Vo.Response;
using Assets.Scripts.Project.Model.Team;
using Newtonsoft.Json;
using Assets.Scripts.Service.Tracking;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Inventory;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Local
{
    public class LocalBuyItemCommand : EventCommand
    {
        //Model
        [Inject]
        public ITeamModel teamModel { get; set; }

        //Services
        [Inject]
        public IBackendService backendService { get; set; }

        //Model
        [Inject]
        public IItemModel itemModel { get; set; }

        //Model
        [Inject]
        public IInventoryModel inventoryModel { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        public override void Execute()
        {
            var key = (string)evt.data;
            var item = itemModel.GetByKey(key);
            // Unity's integer Random.Range excludes the maximum, so the value falls between 1000
            // and 99999998. Nothing here checks it against numbers already in use.
            inventoryModel.Add(item, Random.Range(1000, 99999999));
            dispatcher.Dispatch(ServerEvent.SuccessfullyBought);
        }
    }
}
