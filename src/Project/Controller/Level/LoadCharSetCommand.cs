/*
 * Loads the suit bundle for the current mission level into bundle layer Special2 and keeps the
 * command sequence paused until the bundle system answers. Listeners for Loaded and Error are
 * attached before the load starts. Either reply detaches both listeners and releases the command,
 * after a warning on error, so a failed load does not stop the sequence.
 */
using Assets.Scripts.Core.Manager.Bundle;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Mission;
using strange.extensions.command.impl;
using UnityEngine;
namespace Assets.Scripts.Project.Controller.Level
{
    public class LoadCharSetCommand : EventCommand
    {
        [Inject]
        public IBundleModel bundleModel { get; set;}

        [Inject]
        public IMissionModel missionModel { get; set; }

        public override void Execute()
        {
            dispatcher.AddListener(BundleEvent.Loaded, OnBundleLoaded);
            dispatcher.AddListener(BundleEvent.Error, OnBundleError);

            SuitStyle style = missionModel.CurrentLevel.SuitStyle;

            // Regional variants fall back to two base bundles, e.g. SnowCombat loads "combat". Any
            // other style uses its own name.
            if (style == SuitStyle.SnowCombat || style == SuitStyle.DesertCombat)
            {
                style = SuitStyle.Combat;
            }
            else if (style == SuitStyle.SnowStealth || style == SuitStyle.DesertStealth)
            {
                style = SuitStyle.Stealth;
            }

            // The key is the lowercased enum name.
            string key = style.ToString().ToLower();
            bundleModel.LoadBundle(key, BundleLayer.Special2, false);

            // Release comes from whichever handler fires first.
            Retain();
        }

        void OnBundleError(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            // Both listeners are removed before Release so a later bundle event does not reach
            // this finished command.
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
