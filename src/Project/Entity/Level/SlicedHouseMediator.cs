/*
 * Plays the "chest" sound through the global audio event whenever the house view dispatches
 * HouseEvent.Enter on its own dispatcher; the listener is removed along with the mediator.
 */
namespace Assets.Scripts.Project.Entity.Level
{
    using Assets.Scripts.Core.Manager.Audio;
    using strange.extensions.dispatcher.eventdispatcher.api;
    using strange.extensions.mediation.impl;

    public class SlicedHouseMediator : EventMediator
    {
        [Inject] public SlicedHouse view { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(HouseEvent.Enter, OnEnter);
        }

        private void OnEnter(IEvent payload)
        {
            dispatcher.Dispatch(AudioEvent.Play, "chest");
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(HouseEvent.Enter, OnEnter);
        }
    }
}
