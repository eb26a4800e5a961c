/*
 * Reloads the inventory, team and result models from their own sources, each reset first, and then
 * sets the current mission and infinite levels from the results. It then loads the lobby scene.
 * The command is not retained, so it finishes as soon as the scene load has been requested.
 */
using Assets.Scripts.Core.Manager.Scene;
using Assets.Scripts.Project.Model.InfiniteLevel;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Result;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Service.Tracking;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Init
{
    public class StartGameCommand : EventCommand
    {
        static int _callCount = 0;

        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        [Inject] public ISceneModel sceneModel { get; set; }

        [Inject] public IInventoryModel inventoryModel { get; set; }

        [Inject] public ITeamModel teamModel { get; set; }

        [Inject] public IResultModel resultModel { get; set; }

        [Inject] public IPlayerModel playerModel { get; set; }

        [Inject] public IMissionModel missionModel { get; set; }

        [Inject] public IInfiniteLevelModel infiniteLevelModel { get; set; }
        
        [Inject] public ITrackingService trackingService { get; set; }

        public override void Execute()
        {
            inventoryModel.Reset();
            inventoryModel.Load();

            teamModel.Reset();
            teamModel.Load();

            resultModel.Reset();
            resultModel.Load();

            // The mission level comes from the results just loaded, and the infinite level comes
            // from the resulting current mission's MetaIndex, so the result load, this call and
            // the next must stay in this order.
            missionModel.SetCurrentLevelById(resultModel.GetCurrentLevelId());

            infiniteLevelModel.SetCurrentLevelById(missionModel.Current.MetaIndex);


            sceneModel.LoadScene("lobby", SceneLayer.Background, true);
        }
    }
}
