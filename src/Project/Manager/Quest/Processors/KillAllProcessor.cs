/*
 * Kill-all quest: OnEnemyBorn supplies the enemy total, and each death raises a dead count shown
 * as progress. The quest completes when the two are equal.
 */
using Assets.Scripts.Project.Events;

namespace Assets.Scripts.Project.Manager.Quest.Processors
{
    public class KillAllProcessor : AbstractQuestProcessor
    {
        private int _enemyCount;
        private int _enemyDeadCount;

        public override void OnEnemyBorn(int count)
        {
            // Replaces the total rather than adding to it.
            _enemyCount = count;
        }

        public override void Activate()
        {
            ShowMessage(Data.Vo.MetaKey, false, 2f);
        }

        public override void OnEnemyDead(string id)
        {
            _enemyDeadCount++;
            // Needs an exact match: with 5 enemies, deaths one to four show 1 / 5 up to 4 / 5, and
            // the fifth completes the quest.
            if (_enemyDeadCount == _enemyCount)
            {
                Data.Vo.IsCompleted = true;
                ShowMessage($"{_enemyDeadCount} / {_enemyCount}", true, 2f);
                Dispatcher.Dispatch(QuestEvent.Completed, Data.Vo.QuestType);
            }
            else
            {
                ShowMessage($"{_enemyDeadCount} / {_enemyCount}", false, 2f);
            }
        }
    }
}
