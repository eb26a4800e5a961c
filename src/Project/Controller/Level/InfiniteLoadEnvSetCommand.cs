/*
 * Loads the environment bundle for the current endless-mode level into bundle layer Special1 and
 * keeps the command retained until a Loaded or Error event arrives. Either handler unsubscribes
 * both listeners before releasing, so only the first reply is handled and the sequence continues
 * in both cases.
 */
using Assets.Scripts.Core.Manager.Bundle;
using Assets.Scripts.Project.Model.InfiniteLevel;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Level
{
    public class InfiniteLoadEnvSetCommand : EventCommand
    {
        [Inject]
        public IBundleModel bundleModel { get; set;}

        [Inject]
        public IInfiniteLevelModel infiniteLevelModel { get; set; }

        public override void Execute()
        {
            dispatcher.AddListener(BundleEvent.Loaded, OnBundleLoaded);
            dispatcher.AddListener(BundleEvent.Error, OnBundleError);
            // The key is the lowercased name of the level's EnvironmentType enum value.
            bundleModel.LoadBundle(infiniteLevelModel.CurrentLevel.EnvironmentType.ToString().ToLower(), BundleLayer.Special1, true);

            // Retain comes after the load request and lasts until a handler calls Release.
            Retain();
        }

        void OnBundleError(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            dispatcher.RemoveListener(BundleEvent.Loaded, OnBundleLoaded);
            dispatcher.RemoveListener(BundleEvent.Error, OnBundleError);
            Debug.LogWarning("Environment bundle loading error.");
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
