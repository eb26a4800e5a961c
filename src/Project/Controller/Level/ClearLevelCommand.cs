/*
 * Clears the bundles in the Special1, Special2 and Special3 layers, passing true to each Clear
 * call, and then disbands the team. All of this runs inside Execute, and the command is not
 * retained.
 */
using Assets.Scripts.Core.Manager.Bundle;
using Assets.Scripts.Core.Manager.Scene;
using Assets.Scripts.Project.Model.Team;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Level {
    public class ClearLevelCommand : EventCommand
    {
        [Inject]
        public ISceneModel sceneModel { get; set; }

       [Inject]
        public IBundleModel bundleModel { get; set; }

        [Inject]
        public ITeamModel teamModel { get; set; }

        public override void Execute()
        {
             bundleModel.Clear(BundleLayer.Special1,true);
             bundleModel.Clear(BundleLayer.Special2,true);
             bundleModel.Clear(BundleLayer.Special3,true);
             teamModel.Disband();
        }
    }
}
