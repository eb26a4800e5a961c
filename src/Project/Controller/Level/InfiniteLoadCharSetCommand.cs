/*
 * Loads the suit bundle for the current endless-mode level into bundle layer Special2 and holds
 * the command sequence until the bundle system answers. Execute subscribes to both Loaded and
 * Error before it requests the load, then retains the command. Whichever callback fires first
 * removes both listeners and releases the command, so the sequence moves on after a failure as
 * well as after a success.
 */
using System;
using Assets.Scripts.Core.Manager.Bundle;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.InfiniteLevel;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Level
{
    public class InfiniteLoadCharSetCommand : EventCommand
    {
        [Inject]
        public IBundleModel bundleModel { get; set;}

        [Inject]
        public IInfiniteLevelModel infiniteLevelModel { get; set; }

        public override void Execute()
        {
            dispatcher.AddListener(BundleEvent.Loaded, OnBundleLoaded);
            dispatcher.AddListener(BundleEvent.Error, OnBundleError);

            SuitStyle style = infiniteLevelModel.CurrentLevel.SuitStyle;

            // Snow and desert variants share a base bundle: DesertStealth becomes Stealth and
            // loads "stealth". Any other style keeps its own name.
            if (style == SuitStyle.SnowCombat || style == SuitStyle.DesertCombat)
            {
                style = SuitStyle.Combat;
            }
            else if (style == SuitStyle.SnowStealth || style == SuitStyle.DesertStealth)
            {
                style = SuitStyle.Stealth;
            }

            // The bundle key is the lowercased enum name, e.g. Combat gives "combat".
            string key = style.ToString().ToLower();
            bundleModel.LoadBundle(key, BundleLayer.Special2, true);

            // Keeps the sequence waiting until one of the two handlers below calls Release.
            Retain();
        }

        void OnBundleError(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            // Both listeners come off before Release, so the other event cannot reach a command
            // that has already finished.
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
