/*
 * Loads the terrain bundle named by the current endless level's TerrainKey into bundle layer
 * Special3. The command stays retained until the bundle system reports Loaded or Error. Both
 * handlers detach both listeners before releasing, so only the first of the two events is acted
 * on.
 */
using Assets.Scripts.Core.Manager.Bundle;
using Assets.Scripts.Project.Model.InfiniteLevel;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Level
{
    public class InfiniteLoadTerrainCommand : EventCommand
    {
        [Inject]
        public IBundleModel bundleModel { get; set;}

        [Inject]
        public IInfiniteLevelModel infiniteLevelModel { get; set; }

        public override void Execute()
        {
            dispatcher.AddListener(BundleEvent.Loaded, OnBundleLoaded);
            dispatcher.AddListener(BundleEvent.Error, OnBundleError);
            // TerrainKey is passed as it is, with no enum conversion or lowercasing as in the suit
            // and environment keys.
            bundleModel.LoadBundle(infiniteLevelModel.CurrentLevel.TerrainKey, BundleLayer.Special3, true);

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
