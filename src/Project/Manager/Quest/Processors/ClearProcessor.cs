/*
 * Quest processor that enables the "DialogClear" location and points the arrow at the first target
 * when activated. Arriving there shows the quest message, asks for a parachute drop of 10
 * grenades, disables the location, shows the intro hand and plays the second dialog. OnRoadClear
 * completes the quest and hides the arrow.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;

namespace Assets.Scripts.Project.Manager.Quest.Processors
{
    public class ClearProcessor : AbstractQuestProcessor
    {
        private string[] _arrivedIds = new string[] { "DialogClear" };

        public override void Activate()
        {
            foreach (var id in _arrivedIds)
            {
                ArrivedLocationId = id;
                EnableArrivedAtLocation();
            }

            ShowArrowByTargetIndex(0);
            // After the loop ArrivedLocationId is "DialogClear", so this dispatches a second
            // enable for the same location.
            EnableArrivedAtLocation();
        }

        public override void OnArrivedAtLocation(string id)
        {
            if (id == "DialogClear")
            {
                ArrivedLocationId = id;

                ShowMessage(Data.Vo.MetaKey, false, 2.0f);

                ArrivedLocationId = id;

                // CollectibleManagerMediator handles this event: it waits Time (11) seconds and
                // drops the parachute 20 units above the captain, or drops nothing if there is no
                // captain.
                Dispatcher.Dispatch(GamePlayEvent.SendCollectibleForPachute,
                    new CollectItemData { Count = 10, Time = 11, Type = CollectibleType.Grenade });
                DisableArrivedAtLocation();

                Dispatcher.Dispatch(GamePlayEvent.ShowIntroHand);
                // Uses entry 1, so Dialogs needs at least two entries.
                Dispatcher.Dispatch(GamePlayEvent.Dialog, Data.Objetcs.Dialogs[1].Dialog);
            }
        }

        public override void OnRoadClear()
        {
            HideArrow();

            ShowMessage(Data.Vo.MetaKey, true, 2.0f);
            Data.Vo.IsCompleted = true;

            Dispatcher.Dispatch(QuestEvent.Completed, Data.Vo.QuestType);

            // Disables the id last set, which is "DialogClear" after both Activate and the arrival
            // handler.
            DisableArrivedAtLocation();
        }
    }
}
