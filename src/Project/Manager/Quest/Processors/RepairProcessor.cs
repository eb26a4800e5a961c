/*
 * Repair quest: Activate shows the message, points the arrow at the first target and enables the
 * Repair interaction trigger. When that trigger fires, the arrow is hidden, the quest is marked
 * complete and completion is dispatched.
 */
using Assets.Scripts.Project.Events;
using UnityEngine;

namespace Assets.Scripts.Project.Manager.Quest.Processors
{
    public class RepairProcessor : AbstractQuestProcessor
    {
        private readonly string[] _interactionIds = new[] { "Repair" };

        public override void Activate()
        {
            ShowMessage(Data.Vo.MetaKey, false, 2f);
            if (Data.Objetcs.Targets != null)
            {
                ShowArrowByTargetIndex(0);
            }

            // EnableInteractionTrigger takes no argument, so InteractionTriggerId is set to each
            // id before the call.
            foreach (var id in _interactionIds)
            {
                InteractionTriggerId = id;
                EnableInteractionTrigger();
            }
        }

        public override void OnInteractionTrigger(string id)
        {
            if (id == "Repair")
            {
                ShowMessage(Data.Vo.MetaKey, true, 2f);
                
                HideArrow();
                Data.Vo.IsCompleted = true;
                Dispatcher.Dispatch(QuestEvent.Completed, Data.Vo.QuestType);
            }
        }
    }
}
