/*
 * Toggles the map camera when GamePlayEvent.SetMapCamera arrives, using the event data as the
 * on/off flag.
 */
namespace Assets.Scripts.Project.Entity.Level
{
    using Assets.Scripts.Project.Events;
    using strange.extensions.dispatcher.eventdispatcher.api;
    using strange.extensions.mediation.impl;

    public class MapCameraMediator : EventMediator
    {
        [Inject] public MapCamera view { get; set; }
        
        public override void OnRegister()
        {
            dispatcher.AddListener(GamePlayEvent.SetMapCamera, OnSetEnable);
        }

        private void OnSetEnable(IEvent payload)
        {
            // The payload has to be a boxed bool; any other value throws on this cast.
            bool state = (bool) payload.data;
            view.SetEnabled(state);
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(GamePlayEvent.SetMapCamera, OnSetEnable);
        }
    }
}
