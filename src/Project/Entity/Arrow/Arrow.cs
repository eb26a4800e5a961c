/*
 * A pointer object that can be shown or hidden. While active, it turns each physics step so its
 * forward axis faces Target, and with no Target it keeps its last rotation.
 */
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.Entity.Arrow
{
    public class Arrow : EventView
    {
        public Transform Target;


        public void ActiveArrow(bool active)
        {
            gameObject.SetActive(active);
        }
	
        [UsedImplicitly]
        void FixedUpdate()
        {
            if (Target != null)
            {
                transform.LookAt(Target);
            }
        }
    }
}
