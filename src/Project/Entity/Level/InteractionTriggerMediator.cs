/*
 * Bridges one interaction trigger view and the global dispatcher. The view's completion event is
 * re-sent globally with the trigger's id string. Global enable and disable requests also carry an
 * id, and they switch this view's collider only when that id matches view.Id, so many triggers can
 * share one broadcast.
 */
using Assets.Scripts.Project.Events;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Entity.Level
{
    public class InteractionTriggerMediator : EventMediator
    {
        [Inject]
        public InteractionTriggerView view { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(InteractionTriggerEvent.InteractionCompleted, OnInteractionCompleted);
            dispatcher.AddListener(GamePlayEvent.EnebleInteractionTrigger, OnEnebleInteractionTrigger);
            dispatcher.AddListener(GamePlayEvent.DisableInteractionTrigger, OnDisableInteractionTrigger);
        }

        private void OnInteractionCompleted(IEvent payload)
        {
            dispatcher.Dispatch(GamePlayEvent.InteractionCompleted, (string)payload.data);
        }

        private void OnDisableInteractionTrigger(IEvent payload)
        {
            // The comparison goes through ToString, so any payload whose text equals the id
            // matches; a null payload throws here.
            if (payload.data.ToString() == view.Id)
            {
                view.ActiveCollider(false);
            }
        }

        private void OnEnebleInteractionTrigger(IEvent payload)
        {
            if (payload.data.ToString() == view.Id)
            {
                view.ActiveCollider(true);
            }
        }


        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(InteractionTriggerEvent.InteractionCompleted, OnInteractionCompleted);
            dispatcher.RemoveListener(GamePlayEvent.EnebleInteractionTrigger, OnEnebleInteractionTrigger);
            dispatcher.RemoveListener(GamePlayEvent.DisableInteractionTrigger, OnDisableInteractionTrigger);
        }
    }
}
