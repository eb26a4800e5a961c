/*
 * Loads the terrain bundle named by the current mission level's TerrainKey into bundle layer
 * Special3. The command stays retained until a Loaded or Error event arrives. Both handlers
 * unsubscribe from both events and then release, so only the first reply is handled.
 */
using Assets.Scripts.Core.Manager.Bundle;
using Assets.Scripts.Project.Model.Mission;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Level
{
    public class LoadTerrainCommand : EventCommand
    {
        [Inject]
        public IBundleModel bundleModel { get; set;}

        [Inject]
        public IMissionModel missionModel { get; set; }

        public override void Execute()
        {
            dispatcher.AddListener(BundleEvent.Loaded, OnBundleLoaded);
            dispatcher.AddListener(BundleEvent.Error, OnBundleError);
            // TerrainKey is used unchanged as the bundle key, with no enum conversion or
            // lowercasing.
            bundleModel.LoadBundle(missionModel.CurrentLevel.TerrainKey, BundleLayer.Special3, false);

            // The sequence waits here until a handler calls Release.
            Retain();
        }

        void OnBundleError(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            dispatcher.RemoveListener(BundleEvent.Loaded, OnBundleLoaded);
            dispatcher.RemoveListener(BundleEvent.Error, OnBundleError);
            Debug.LogWarning("Suit Style bundle loading error.");
            Release();
        }

        void OnBundleLoaded(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            dispatcher.RemoveListener(BundleEvent.Loaded, OnBundleLoaded);
            dispatcher.RemoveListener(BundleEvent.Error, OnBundleError);
            Release();
        }
    }
}
