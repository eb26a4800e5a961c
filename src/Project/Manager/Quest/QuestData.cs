/*
 * Pairs a quest's data record with its scene objects for one processor. Objetcs is null when the
 * view has no entry for the quest's MetaOrder.
 */
using Assets.Scripts.Project.Model.Mission;

namespace Assets.Scripts.Project.Manager.Quest
{
    public class QuestData
    {
        public QuestData(QuestVo vo, QuestObjects objetcs)
        {
            Vo = vo;
            Objetcs = objetcs;
        }

        public QuestVo Vo { get; set; }

        public QuestObjects Objetcs { get; set; }
    }
}
