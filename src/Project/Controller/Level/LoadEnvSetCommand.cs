/*
 * Loads the environment bundle for the current mission level into bundle layer Special1 and
 * retains the command until Loaded or Error arrives. Each handler removes both listeners before it
 * releases, so only the first reply counts and the sequence continues even when loading fails.
 */
using Assets.Scripts.Core.Manager.Bundle;
using Assets.Scripts.Project.Model.Mission;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Level
{
    public class LoadEnvSetCommand : EventCommand
    {
        [Inject]
        public IBundleModel bundleModel { get; set;}

        [Inject]
        public IMissionModel missionModel { get; set; }

        public override void Execute()
        {
            dispatcher.AddListener(BundleEvent.Loaded, OnBundleLoaded);
            dispatcher.AddListener(BundleEvent.Error, OnBundleError);
            // The key is the level's EnvironmentType enum name in lower case.
            bundleModel.LoadBundle(missionModel.CurrentLevel.EnvironmentType.ToString().ToLower(), BundleLayer.Special1, false);

            // Retain follows the load request; a handler below ends the wait.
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
