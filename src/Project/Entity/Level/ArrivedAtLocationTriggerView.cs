/*
 * Sends a view event when an object tagged as a trooper enters this object's sphere collider. The
 * mediator can turn the collider on and off through ActiveCallider.
 */
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Level
{
    public class ArrivedAtLocationTriggerView : EventView
    {
        private SphereCollider  _sphereCollider;
        /// <summary>
        /// Its mediator matches this Id against the enable and disable events and sends it with
        /// EnteredTrooper.
        /// </summary>
        public  string Id;

        protected override void Start()
        {
            base.Start();
            _sphereCollider = GetComponent< SphereCollider>();
        }

        [UsedImplicitly]
        private void OnTriggerEnter(Collider other)
        {
            if (other.tag == Enums.GameTag.Trooper)
                dispatcher.Dispatch(ArrivedAtLocationTriggerEvent.EnteredTrooper);
        }

        /// <summary>
        /// Calling this with no argument disables the collider, because the default is false.
        /// </summary>
        public void ActiveCallider(bool active = false)
        {
            _sphereCollider.enabled = active;
        }
    }
}
