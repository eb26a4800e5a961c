/*
 * Loads the "shaders" asset bundle into the Common2 layer, and keeps the command retained until a
 * BundleEvent.Loaded arrives for that bundle name. Loaded events for other bundles are ignored.
 * Unlike LoadCommonBundleCommand, it dispatches nothing when done: it only removes its listener
 * and releases.
 */
using Assets.Scripts.Core.Manager.Bundle;
using Assets.Scripts.Service.Tracking;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Assets.Scripts.Project.Controller.Init
{
    public class LoadShadersCommand : EventCommand
    {
        const string LibName = "shaders";

        [Inject] public IBundleModel bundleModel { get; set; }
        
        [Inject] public ITrackingService trackingService { get; set; }

        public override void Execute()
        {
            dispatcher.AddListener(BundleEvent.Loaded, OnBundleLoaded);
            bundleModel.LoadBundle(LibName, BundleLayer.Common2,true);
            Retain();
        }

        private void OnBundleLoaded(IEvent payload)
        {
            var data = payload.data as BundleLoadData;
            if (data.Name == LibName)
            {
                dispatcher.RemoveListener(BundleEvent.Loaded, OnBundleLoaded);
                Release();
            }
        }
    }
}
