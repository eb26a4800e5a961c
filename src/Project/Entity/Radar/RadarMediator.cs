/*
 * Marks the radar repaired when a GamePlayEvent.InteractionCompleted arrives with the string
 * "Repair" as its data; any other interaction is ignored.
 */
namespace Assets.Scripts.Project.Entity.Radar
{
    using Assets.Scripts.Project.Events;
    using strange.extensions.dispatcher.eventdispatcher.api;
    using strange.extensions.mediation.impl;

    public class RadarMediator : EventMediator
    {
        [Inject] public Radar view { get; set; }

        public override void OnRegister()
        {
            dispatcher.AddListener(GamePlayEvent.InteractionCompleted, OnRadarRepaired);
        }

        private void OnRadarRepaired(IEvent payload)
        {
            // A null payload fails the comparison, and a payload that is not a string throws on
            // the cast.
            if ((string)payload.data == "Repair")
            {
                view.Repaired();
            }
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(GamePlayEvent.InteractionCompleted, OnRadarRepaired);
        }
    }
}
