/*
 * Connects a destructible view to the global event bus: a global enable event activates the view
 * and announces it by Id, and the view's own explode event becomes a global Boom plus a
 * destroyed-object notice.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Events;

namespace Assets.Scripts.Project.Entity.Enemy {
    public class DestructibleMediator : EventMediator {
        [Inject] public IDestructible view { get; set; }
        [Inject] public IGameModel gameModel { get; set; }

        public override void OnRegister()
        {
            // Two dispatchers are in play, the view's local one for explode and the mediator's
            // global one for enable, so OnRemove has to detach from both.
            view.dispatcher.AddListener(DestructibleEvent.Explode, OnExplode);
            dispatcher.AddListener(Events.GamePlayEvent.EnableDestroyObjects, OnEnableDestructibles);
        }

        private void OnEnableDestructibles()
        {
            view.Activate();
            dispatcher.Dispatch(Events.GamePlayEvent.DestroyObjectBorn, view.Id);
        }

        private void OnExplode()
        {
            dispatcher.Dispatch(Events.GamePlayEvent.Boom);

            // Boom is sent on every explosion; DestroyedObject is sent only when the view carries
            // a non-empty Id.
            if (view.Id != string.Empty)
            {
                dispatcher.Dispatch(Events.GamePlayEvent.DestroyedObject, view.Id);
            }
        }
        
        public override void OnRemove()
        {
            dispatcher.RemoveListener(Events.GamePlayEvent.EnableDestroyObjects, OnEnableDestructibles);
            view.dispatcher.RemoveListener(DestructibleEvent.Explode, OnExplode);
        }
    }
}
