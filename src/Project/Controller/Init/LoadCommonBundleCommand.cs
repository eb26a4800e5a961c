/*
 * Loads the "common" asset bundle into the Common layer and dispatches InitGame once it has
 * loaded. The command retains itself and hears every BundleEvent.Loaded, ignoring those for other
 * bundle names. When the common bundle reports in, it removes its listener, dispatches InitGame
 * and releases.
 */
using Assets.Scripts.Core.Manager.Bundle;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Service.Tracking;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Assets.Scripts.Project.Controller.Init
{
    public class LoadCommonBundleCommand : EventCommand
    {
        private const string LibName = "common";

        [Inject] public IBundleModel bundleModel { get; set; }
        
        [Inject] public ITrackingService trackingService { get; set; }

        public override void Execute()
        {
            dispatcher.AddListener(BundleEvent.Loaded, OnBundleLoaded);
            bundleModel.LoadBundle(LibName, BundleLayer.Common,true);
            Retain();
        }

        private void OnBundleLoaded(IEvent payload)
        {
            var data = payload.data as BundleLoadData;
            if (data.Name == LibName)
            {
                dispatcher.RemoveListener(BundleEvent.Loaded, OnBundleLoaded);
                dispatcher.Dispatch(SystemEvent.InitGame);
                Release();
            }
        }
    }
}
