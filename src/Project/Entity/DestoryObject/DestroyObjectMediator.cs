/*
 * Links one destructible prop to the global dispatcher. It forwards the view's Boom as the global
 * Boom and DestroyedObject events. It answers the global EnableDestroyObjects by re-arming the
 * view and announcing DestroyObjectBorn. Both announcements carry the view's Id as payload.
 */
using Assets.Scripts.Project.Model;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Entity.DestoryObject
{
    public class DestroyObjectMediator : EventMediator
    {
        /* ------------------------------------------------------------------- */
        // VIEW
        /* ------------------------------------------------------------------- */

        [Inject] public DestroyObject view { get; set; }
        [Inject] public IGameModel gameModel { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(DestroyObjectMediatorEvent.Boom, OnBoom);
            dispatcher.AddListener(Events.GamePlayEvent.EnableDestroyObjects, OnEnebleDestroyObjects);
        }

        private void OnEnebleDestroyObjects()
        {
            view.EnebleDestroyObject();
            dispatcher.Dispatch(Events.GamePlayEvent.DestroyObjectBorn, view.Id);
        }

        private void OnBoom()
        {
            // Only the Infinite game type counts destroyed objects as dead trucks. Both events
            // below are dispatched in every mode.
            if(gameModel.GameType == Enums.GameType.Infinite)
                //Counting only infinite mode
                gameModel.DeadTruckCount++;
            
            dispatcher.Dispatch(Events.GamePlayEvent.Boom);
            dispatcher.Dispatch(Events.GamePlayEvent.DestroyedObject, view.Id);
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(Events.GamePlayEvent.EnableDestroyObjects, OnEnebleDestroyObjects);
            view.dispatcher.RemoveListener(DestroyObjectMediatorEvent.Boom, OnBoom);
        }
    }
}
