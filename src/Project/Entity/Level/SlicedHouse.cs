/*
 * Hides the roof while at least one collider tagged Trooper is inside the trigger and shows it
 * again when the last one leaves. Entries and exits are counted so overlapping troopers do not
 * restore the roof early.
 */
namespace Assets.Scripts.Project.Entity.Level
{
    using System;
    using JetBrains.Annotations;
    using strange.extensions.dispatcher.eventdispatcher.api;
    using strange.extensions.mediation.impl;
    using UnityEngine;

    [Serializable]
    public class SlicedHouse : EventView
    {
        public GameObject Roof;
        private int _count;

        protected override void Start()
        {
            base.Start();
            _count = 0;
            Roof.SetActive(true);
        }

        [UsedImplicitly]
        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Trooper"))
            {
                Roof.SetActive(false);
                _count++;
            }
        }

        [UsedImplicitly]
        private void OnTriggerExit(Collider other)
        {
            if (other.CompareTag("Trooper"))
            {
                _count--;

                // Only the exit that brings the count to zero restores the roof; e.g. with two
                // troopers in and one out, the count is 1 and the roof stays hidden.
                if (_count == 0)
                {
                    Roof.SetActive(true);
                }
            }
        }
    }
}
