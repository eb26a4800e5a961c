/*
 * Rescue quest: Activate shows the message, points the arrow at the first target and enables four
 * arrival zones. Entering DialogRescue or DialogWithColak plays a dialog and disables that zone.
 * The IntroRescue interaction plays a third dialog and disables its trigger, and a hostage rescue
 * completes the quest.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using UnityEngine;

namespace Assets.Scripts.Project.Manager.Quest.Processors
{
    public class RescueProcessor : AbstractQuestProcessor
    {
        private string[] _arrivedIds = new string[] { "DialogRescue", "DialogWithColak", "DialogNazli", "Rescue" };

        /// <summary>
        /// Completes on the first rescue event, whatever the hostage id.
        /// </summary>
        public override void OnHostageRescued(string id)
        {
            ShowMessage(Data.Vo.MetaKey, true, 2f);
            Data.Vo.IsCompleted = true;
            Dispatcher.Dispatch(QuestEvent.Completed, Data.Vo.QuestType);
        }

        public override void Activate()
        {
            ShowMessage(Data.Vo.MetaKey, false, 2f);
            ShowArrowByTargetIndex(0);
            foreach (var id in _arrivedIds)
            {
                ArrivedLocationId = id;
                EnableArrivedAtLocation();
            }
        }

        public override void OnArrivedAtLocation(string id)
        {
            if (id == "DialogWithColak")
            {
                // DialogWithColak plays Dialogs[1], DialogRescue plays Dialogs[0] and IntroRescue
                // plays Dialogs[2], so three dialog lists are needed, and list 1 needs at least
                // two entries for the log line.
                Dispatcher.Dispatch(GamePlayEvent.Dialog, Data.Objetcs.Dialogs[1].Dialog);
                Debug.Log(Data.Objetcs.Dialogs[1].Dialog[1].DialogKey);
                ArrivedLocationId = id;
                DisableArrivedAtLocation();
                // After this dialog the arrow is shown again at the first target.
                ShowArrowByTargetIndex(0);
            }
            else if (id == "DialogRescue")
            {
                Dispatcher.Dispatch(GamePlayEvent.Dialog, Data.Objetcs.Dialogs[0].Dialog);
                ArrivedLocationId = id;
                DisableArrivedAtLocation();
            }
        }

        public override void OnInteractionTrigger(string id)
        {
            if(id == "IntroRescue")
            {
                Dispatcher.Dispatch(GamePlayEvent.Dialog, Data.Objetcs.Dialogs[2].Dialog);
                InteractionTriggerId = id;
                DisableInteractionTrigger();
            }
        }
    }
}
