/*
 * Reports each completed quest to the tracking service. It listens for QuestEvent.Completed from
 * OnRegister until OnRemove. It casts the payload to QuestType and sends a "TutorialQuest" event
 * with the quest type's name as its value. The injected view has no behaviour of its own.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Service.Tracking;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Manager.Quest
{
    public class IntroQuestTrackerMediator : EventMediator
    {
        [Inject]
        public IntroQuestTrackerView view
        {
            get;
            set;
        }

        [Inject]
        public ITrackingService trackingService
        {
            get;
            set;
        }

        public override void OnRegister()
        {
            dispatcher.AddListener(QuestEvent.Completed, OnCompleted);
        }

        private void OnCompleted(IEvent payload)
        {
            // The payload must be a QuestType; the quest processors dispatch Data.Vo.QuestType
            // with this event.
            QuestType questType = (QuestType)payload.data;

            trackingService.Event("TutorialQuest", questType.ToString());
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(QuestEvent.Completed, OnCompleted);
        }
    }
}
