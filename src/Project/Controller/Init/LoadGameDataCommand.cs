/*
 * Loads the mission, infinite level, trooper, player and item models from their own sources, in
 * that order, and then dispatches InitGame. No model is reset first, and the command is not
 * retained, so InitGame follows as soon as the last load returns.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.InfiniteLevel;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Trooper;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Init
{
    public class LoadGameDataCommand : EventCommand
    {
        [Inject] public IMissionModel missionModel { get; set; }

        [Inject] public ITrooperModel trooperModel { get; set; }

        [Inject] public IItemModel itemModel { get; set; }

        [Inject] public IInventoryModel inventoryModel { get; set; }

        [Inject] public IPlayerModel playerModel { get; set; }

        [Inject] public IInfiniteLevelModel infiniteLevelModel { get; set; }

        public override void Execute()
        {
            missionModel.Load();
            infiniteLevelModel.Load();
            trooperModel.Load();
            playerModel.Load();
            itemModel.Load();
            // InitGame is dispatched without checking what any of these loads found.
            dispatcher.Dispatch(SystemEvent.InitGame);
        }
    }
}
