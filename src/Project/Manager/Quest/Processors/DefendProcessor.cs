/*
 * Defend quest: running out of time completes it instead of failing it. Activate shows the quest
 * message, and OnTimeStart passes the duration on to the gameplay timer.
 */
using Assets.Scripts.Project.Events;

namespace Assets.Scripts.Project.Manager.Quest.Processors
{
    public class DefendProcessor : AbstractQuestProcessor
    {
        public override void Activate()
        {
            ShowMessage(Data.Vo.MetaKey, false, 2f);
        }
        public override void OnTimeout()
        {
            ShowMessage(Data.Vo.MetaKey, true, 2f);
            Data.Vo.IsCompleted = true;
            Dispatcher.Dispatch(QuestEvent.Completed, Data.Vo.QuestType);
        }

        public override void OnTimeStart(float time)
        {
            Dispatcher.Dispatch(GamePlayEvent.StartTimer, time);
        }
    }
}
