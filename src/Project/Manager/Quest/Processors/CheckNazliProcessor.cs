/*
 * Quest processor that shows the quest message, points the arrow at the first target and enables
 * three arrival locations when activated. Arriving at either dialog location plays the matching
 * dialog and disables that location. Collecting the "Boss" item completes the quest: the message
 * is shown as completed, the NPC object is enabled, QuestEvent.Completed is dispatched and the
 * arrow is hidden.
 */
using Assets.Scripts.Project.Context;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;

namespace Assets.Scripts.Project.Manager.Quest.Processors
{
    public class CheckNazliProcessor : AbstractQuestProcessor
    {
        private string[] _arrivedIds = new string[] { "DialogCollect", "destroyFence", "DialogTrap" };

        public override void Activate()
        {
            ShowMessage(Data.Vo.MetaKey, false, 2.0f);
            ShowArrowByTargetIndex(0);

            foreach (var id in _arrivedIds)
            {
                ArrivedLocationId = id;
                // Each pass sets the shared id before enabling, so after the loop
                // ArrivedLocationId holds "DialogTrap".
                EnableArrivedAtLocation();
            }
        }

        public override void OnItemCollected(string id)
        {
            if (id == "Boss")
            {
                ShowMessage(Data.Vo.MetaKey, true, 2.0f);

                Data.Vo.IsCompleted = true;
                Data.Objetcs.NpcChar.SetActive(true);

                Dispatcher.Dispatch(QuestEvent.Completed, Data.Vo.QuestType);

                // Disables whatever id was set last: the last dialog location reached or, if none
                // was reached, "DialogTrap". "destroyFence" is not handled on arrival and stays
                // enabled.
                DisableArrivedAtLocation();

                HideArrow();
            }
        }

        public override void OnArrivedAtLocation(string id)
        {
            if (id == "DialogCollect")
            {
                ArrivedLocationId = id;

                // DialogCollect uses entry 0 and DialogTrap uses entry 1, so Dialogs needs at
                // least two entries.
                Dispatcher.Dispatch(GamePlayEvent.Dialog, Data.Objetcs.Dialogs[0].Dialog);

                DisableArrivedAtLocation();
            }
            else if (id == "DialogTrap")
            {
                ArrivedLocationId = id;

                Dispatcher.Dispatch(GamePlayEvent.Dialog, Data.Objetcs.Dialogs[1].Dialog);

                DisableArrivedAtLocation();
            }
        }
    }
}
