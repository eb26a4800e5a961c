/*
 * Dispatches TireEvent.Completed each time any collision contact with this object ends, whatever
 * the other object is.
 */
namespace Assets.Scripts.Project.Entity.Tire
{
    using JetBrains.Annotations;
    using Assets.Scripts.Project.Events;
    using strange.extensions.mediation.impl;
    using UnityEngine;

    public class TireView : EventView
    {
        [UsedImplicitly]
        private void OnCollisionExit(Collision collision)
        {
            dispatcher.Dispatch(TireEvent.Completed);
        }
    }
}
