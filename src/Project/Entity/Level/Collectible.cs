/*
 * A pickup in the level. When Start runs, it shows the mesh for its Type. When an object tagged as
 * a trooper enters its trigger, it sends a Collected event with its Type and then destroys itself.
 */
using System;
using Assets.Scripts.Project.Enums;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Level
{
    [Serializable]
    public class Collectible : EventView
    {
        public CollectibleType Type;
        public Mesh[] Meshes;
        public GameObject Model;
        public  bool Bought { get; set; }

        private bool _isCollect;
        public  string Id;
        protected override void Start()
        {
            base.Start();
            UpdateModel();
        }

        public void UpdateModel()
        {
            // For an int-backed enum, GetHashCode gives the underlying value. A Type of 1
            // therefore selects Meshes[0], and Meshes must be ordered to match the enum values
            // starting at 1.
            Model.GetComponent< MeshFilter>().mesh = Meshes[Type.GetHashCode() - 1];
        }

        [UsedImplicitly]
        private void OnTriggerEnter(Collider other)
        {
            // The _isCollect flag keeps the collect event from being sent twice, for example when
            // more trigger entries arrive before Destroy takes effect.
            if (other.tag == GameTag.Trooper && !_isCollect)
            {
                _isCollect = true;
                dispatcher.Dispatch(CollectibleEvent.Collected, Type);
                Destroy( gameObject);
            }
        }
        
        [UsedImplicitly]
        private void OnDrawGizmos()
        {
            Gizmos.DrawIcon(transform.position, "collectible.png", false);
        }
    }
}
