/*
 * Offline equip. It builds a GiveItemResponseVo of the kind the server would return and dispatches
 * EquipItemSuccess. The new item id comes from the event data and the old id from the selected
 * trooper's current weapon. The command itself does not change the trooper's weapon.
 */
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Project.Services.Vo.Request;
using Assets.Scripts.Project.Services.Vo.Response;
using Assets.Scripts.Project.Model.Team;
using Newtonsoft.Json;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Service.Tracking;
using Assets.Scripts.Project.Model.Inventory;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Local
{
    public class LocalEquipItemCommand : EventCommand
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

        [Inject]
        public ITrackingService trackingService { get; set; }

        //Model
        [Inject]
        public IInventoryModel inventoryModel { get; set; }

        public override void Execute()
        {
            // evt.data must hold a boxed int, or this cast throws.
            var itemId = (int)evt.data;

            var data = new GiveItemResponseVo();
            data.NewItemId = itemId;
            // Requires teamModel.Selected to be set, and reads the weapon id before any handler of
            // EquipItemSuccess replaces it.
            data.OldItemId = teamModel.Selected.WeaponInventoryId;
            dispatcher.Dispatch(ServerResponseEvent.EquipItemSuccess, data);
        }
    }
}
