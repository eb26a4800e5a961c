/*
 * At Start, counts the direct children named exactly "Hostage"; RescueCount is public and nothing
 * here changes it.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Hostage
{
    public class HostageManager : EventView
    {
        public int Count;
        protected override void Start()
        {
            base.Start();
            foreach (Transform child in transform)
            {
                if ("Hostage" == child.gameObject.name)
                    Count++;
            }
        }
        public int RescueCount;
    }
}
