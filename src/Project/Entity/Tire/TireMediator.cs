/*
 * When the tire view reports completion, broadcasts GamePlayEvent.RoadClear and destroys the game
 * object that holds this mediator and its view.
 */
namespace Assets.Scripts.Project.Entity.Tire
{
    using Assets.Scripts.Project.Events;
    using Assets.Scripts.Project.Model.Mission;
    using strange.extensions.dispatcher.eventdispatcher.api;
    using strange.extensions.mediation.impl;
    using UnityEngine;

    public class TireMediator : EventMediator
    {
        [Inject] public TireView view { get; set; }
        [Inject] public IMissionModel missionModel { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(TireEvent.Completed, OnCompleted);
        }

        private void OnCompleted(IEvent payload)
        {
            dispatcher.Dispatch(GamePlayEvent.RoadClear);
            // UnityEngine.Object.Destroy removes the object at the end of the current frame, after
            // the broadcast has gone out.
            Object.Destroy(gameObject);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(TireEvent.Completed, OnCompleted);
        }
    }
}
