/*
 * Relays the teleporter's local Teleported event to the global dispatcher as
 * GamePlayEvent.Teleport, carrying the destination gate transform that the level camera mediator
 * uses as its look target.
 */
namespace Assets.Scripts.Project.Entity.Level
{
    using Assets.Scripts.Project.Events;
    using strange.extensions.mediation.impl;

    public class TeleporterMediator : EventMediator
    {
        [Inject] public Teleporter view { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(TeleporterEvent.Teleported, OnTeleported);
        }
 
        private void OnTeleported()
        {
            dispatcher.Dispatch(GamePlayEvent.Teleport, view.DestinationGate);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(TeleporterEvent.Teleported, OnTeleported);
        }
    }
}
