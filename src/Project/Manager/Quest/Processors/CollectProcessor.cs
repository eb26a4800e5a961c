/*
 * Quest processor that completes its objective by item id. "Boss" and "Battery" complete the quest
 * at once. "HelicopterAttachments" counts up and completes on the fifth pickup, showing progress
 * before then. When activated it shows the message, points the arrow at the first target and
 * enables three arrival locations. Arriving at "Collect" hides the arrow, and arriving at either
 * dialog location plays the first dialog. Each arrival handler sets ArrivedLocationId before
 * disabling, so the shared id tracks the last location handled.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Context;

namespace Assets.Scripts.Project.Manager.Quest.Processors
{
    public class CollectProcessor : AbstractQuestProcessor
    {
        /// <summary>
        /// Number of attachment pickups needed to complete the quest.
        /// </summary>
        private const int _helicopterAttachmentsCount=5;
        private int _collectAttachmentsCount;
        private string[] _arrivedIds = new string[] { "Collect", "DialogCollect", "destroyFence" };

        public override void Activate()
        {
            ArrivedLocationId = "Boss";
            ShowMessage(Data.Vo.MetaKey, false, 2.0f);
            ShowArrowByTargetIndex(0);

            foreach (var id in _arrivedIds)
            {
                ArrivedLocationId = id;
                EnableArrivedAtLocation();
            }
        }

        public override void OnItemCollected(string id)
        {
            switch (id)
            {
                case "Boss":
                    CompletedGainIntel();
                    break;

                case "Battery":
                    CompletedFindBattery();
                    break;

                case "HelicopterAttachments":
                    FindHelicopterAttachments();
                    break;
            }
        }

        private void FindHelicopterAttachments()
        {
            // Pickups 1 to 4 show "1 / 5" through "4 / 5"; the fifth matches the constant and
            // completes the quest.
            _collectAttachmentsCount++;

            if (_collectAttachmentsCount == _helicopterAttachmentsCount)
            {
                ShowMessage(Data.Vo.MetaKey, true, 2.0f);
                Data.Vo.IsCompleted = true;
                Dispatcher.Dispatch(QuestEvent.Completed, Data.Vo.QuestType);
            }
            else
            {
                ShowMessage(_collectAttachmentsCount + " / " + _helicopterAttachmentsCount, true, 2.0f);
            }
        }

        private void CompletedFindBattery()
        {
            ShowMessage(Data.Vo.MetaKey, true, 2.0f);
            Data.Vo.IsCompleted = true;

            Dispatcher.Dispatch(QuestEvent.Completed, Data.Vo.QuestType);
        }

        private void CompletedGainIntel()
        {
            ShowMessage(Data.Vo.MetaKey, true, 2.0f);
            Data.Vo.IsCompleted = true;

            Dispatcher.Dispatch(QuestEvent.Completed, Data.Vo.QuestType);
            // Only the intel path disables a location: whichever id was set last, which is
            // "destroyFence" if no arrival has been handled since Activate.
            DisableArrivedAtLocation();
        }

        public override void OnArrivedAtLocation(string id)
        {
            if (id == "Collect")
            {
                // Reaching the collect area removes the arrow set in Activate.
                HideArrow();
                ArrivedLocationId = id;

                DisableArrivedAtLocation();
            }
            else if (id == "DialogCollect")
            {
                ArrivedLocationId = id;

                Dispatcher.Dispatch(GamePlayEvent.Dialog, Data.Objetcs.Dialogs[0].Dialog);

                DisableArrivedAtLocation();
            }
            else if (id == "destroyFence")
            {
                ArrivedLocationId = id;

                Dispatcher.Dispatch(GamePlayEvent.Dialog, Data.Objetcs.Dialogs[0].Dialog);

                DisableArrivedAtLocation();
            }
        }
    }
}
