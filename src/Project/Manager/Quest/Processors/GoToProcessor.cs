/*
 * Go-to quest with two modes, chosen by the quest's meta key. GotoExtractionPoint shows the
 * extraction point and completes on arrival there. GoToInfo leads the player through the quest
 * targets in order: Activate builds one InteractionData per target, and each interaction trigger
 * marks its entry done. The arrow then moves to the first unfinished target, and the quest
 * completes when none remain.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Events;

namespace Assets.Scripts.Project.Manager.Quest.Processors
{
    /// <summary>
    /// Progress entry for one GoToInfo target: its interaction trigger id, whether that trigger has
    /// fired, and the Targets index the arrow uses.
    /// </summary>
    public class InteractionData
    {
        public string Id;
        public bool IsCompleted;
        public int TargetIndex;
    }

    public class GoToProcessor : AbstractQuestProcessor
    {
        private int _interactionCount;
        private List<InteractionData> _interactionDatas;

        public override void Activate()
        {
            ShowMessage(Data.Vo.MetaKey, false, 2f);
            _interactionDatas = new List<InteractionData>();
            // A quest with no QuestObjects has no interaction targets.
            _interactionCount = Data.Objetcs != null ? Data.Objetcs.Targets.Length : 0;
            for (var i = 0; i < _interactionCount; i++)
            {
                // Ids count from one and target indices from zero: with three targets, Info1,
                // Info2 and Info3 map to indices 0, 1 and 2.
                _interactionDatas.Add(new InteractionData() { Id = $"Info{i + 1}", IsCompleted = false, TargetIndex = i });
            }

            // Any other meta key only shows the message and sets up nothing further.
            switch (Data.Vo.MetaKey)
            {
                case "GotoExtractionPoint":
                    ActivateGoToExtractionPoint();
                    break;
                case "GoToInfo":
                    ActiveGoToInfo();
                    break;
            }
        }

        private void ActivateGoToExtractionPoint()
        {
            Dispatcher.Dispatch(GamePlayEvent.ShowExtractionPoint);
            ArrivedLocationId = "ExtractionPoint";
            if (Data.Objetcs != null)
            {
                ShowArrowByTargetIndex(0);
            }

            EnableArrivedAtLocation();
        }

        /// <summary>
        /// Only the ExtractionPoint arrival completes the quest; any other id is ignored.
        /// </summary>
        public override void OnArrivedAtLocation(string id)
        {
            if(id == "ExtractionPoint")
            {
                ShowMessage(Data.Vo.MetaKey, true, 2f);
                HideArrow();
                Data.Vo.IsCompleted = true;
                Dispatcher.Dispatch(QuestEvent.Completed, Data.Vo.QuestType);
            }
        }

        private void ActiveGoToInfo()
        {
            ShowArrowByTargetIndex(GetInteractionTarget());
        }

        public override void OnInteractionTrigger(string id)
        {
            InteractionCopletedById(id);
            var target = GetInteractionTarget();
            // -1 means every entry is done. An id that matches no entry changes nothing, so the
            // arrow is shown again at the same target.
            if (target == -1)
            {
                ShowMessage(Data.Vo.MetaKey, true, 2f);
                HideArrow();
                Data.Vo.IsCompleted = true;
                Dispatcher.Dispatch(QuestEvent.Completed, Data.Vo.QuestType);
                return;
            }

            ShowArrowByTargetIndex(target);
        }

        /// <summary>
        /// Returns the target index of the first unfinished entry in list order, or -1 when all are
        /// finished or the list is empty.
        /// </summary>
        private int GetInteractionTarget()
        {
            foreach (var data in _interactionDatas)
            {
                if (!data.IsCompleted)
                {
                    return data.TargetIndex;
                }
            }

            return -1;
        }

        private void InteractionCopletedById(string id)
        {
            foreach (var data in _interactionDatas)
            {
                if (id == data.Id)
                {
                    data.IsCompleted = true;
                }
            }
        }
    }
}
