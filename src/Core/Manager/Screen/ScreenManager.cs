/*
 * Holds layer transforms and a loading indicator that ShowLoader and HideLoader toggle, each doing
 * nothing when no indicator is assigned.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Core.Manager.Screen
{
    public class ScreenManager : EventView
    {
        public GameObject LoadingIndicator;
        public Transform[] Layers;

        public void HideLoader()
        {
            if (LoadingIndicator == null) return;

            LoadingIndicator.SetActive(false);
        }

        public void ShowLoader()
        {
            if (LoadingIndicator == null) return;

            LoadingIndicator.SetActive(true);
            // Places the shown indicator at sibling index 1 under its parent.
            LoadingIndicator.transform.SetSiblingIndex(1);
        }
    }
}
