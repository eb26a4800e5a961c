/*
 * Connects a location trigger to the game's global events. The view reports a trooper entering its
 * sphere. The mediator passes that on once as GamePlayEvent.EnteredTrooper with the view's Id.
 * Global enable and disable events switch the trigger's collider on or off when their payload
 * matches that Id.
 */
using Assets.Scripts.Project.Events;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Entity.Level
{
    public class ArrivedAtLocationTriggerMediator : EventMediator
    {
        [Inject]
        public ArrivedAtLocationTriggerView view { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(ArrivedAtLocationTriggerEvent.EnteredTrooper, OnEnteredTrooper);
            dispatcher.AddListener( GamePlayEvent.EnebleArrivedLocation, OnEnebleArrivedLocation);
            dispatcher.AddListener( GamePlayEvent.DisableArrivedLocation, OnDisableArrivedLocation);
        }
        private void OnDisableArrivedLocation(IEvent payload)
        {
            // The payload is compared by its string form with the view's Id, so one event can
            // address a single trigger among many.
            if (payload.data.ToString() == view.Id)
            {
                view.ActiveCallider(false);
            }
        }
        private void OnEnebleArrivedLocation(IEvent payload)
        {
            if (payload.data.ToString() == view.Id)
            {
                view.ActiveCallider(true);
            }
        }
        void OnEnteredTrooper()
        {
            // The listener is removed before the event is sent on, so this trigger reports only
            // the first trooper that enters, even if its collider stays on.
            view.dispatcher.RemoveListener(ArrivedAtLocationTriggerEvent.EnteredTrooper, OnEnteredTrooper);
            // The Id travels with the event so that listeners know which location was reached.
            dispatcher.Dispatch(GamePlayEvent.EnteredTrooper, view.Id);
        }
        public override void OnRemove()
        {
            // Removing the listener again is harmless after OnEnteredTrooper has already removed
            // it.
            view.dispatcher.RemoveListener(ArrivedAtLocationTriggerEvent.EnteredTrooper, OnEnteredTrooper);
            dispatcher.RemoveListener( GamePlayEvent.EnebleArrivedLocation, OnEnebleArrivedLocation);
            dispatcher.RemoveListener( GamePlayEvent.DisableArrivedLocation, OnDisableArrivedLocation);
        }
    }
}
