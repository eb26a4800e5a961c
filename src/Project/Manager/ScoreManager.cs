/*
 * Tallies the level score. Enemy deaths and completed quests add configured amounts and raise
 * counters in the result model. Each civilian death subtracts the CivilDead amount and raises its
 * counter. A CivilCount event adds that same amount once per civilian in its payload. Registration
 * resets the result model before anything is counted.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Manager.Quest;
using Assets.Scripts.Project.Model.Config;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Result;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Manager
{
    public class ScoreManager : EventView
    {
    }

    public class ScoreManagerMediator : EventMediator
    {
        [Inject]
        public ScoreManager view { get; set; }

        [Inject]
        public IConfigModel configModel { get; set; }

        [Inject]
        public IResultModel resultModel { get; set; }
        [Inject]
        public IMissionModel missionModel { get; set; }

        private int _score;
        
        public override void OnRegister()
        {
            dispatcher.AddListener(TrooperEvent.EnemyDied, OnEnemyDied);
            dispatcher.AddListener(TrooperEvent.CivilDied, OnCivilDied);
            dispatcher.AddListener(QuestEvent.Completed, OnQuestCompleted);
            dispatcher.AddListener(GamePlayEvent.ReachedToExtractionPoint, OnLevelCompleted);
            dispatcher.AddListener(GamePlayEvent.CivilCount, OnCivilCount);
            // Reset on registration so this level's counts start from zero.
            resultModel.ResetData();
        }

        private void OnCivilCount(IEvent payload)
        {
            // Multiplies the per-civilian value by the payload count: with a CivilDead value of 10
            // and a count of 3, 30 is added. OnCivilDied subtracts the same value once per death.
            _score += configModel.GetScoreByType(ScoreType.CivilDead) * (int)payload.data;
        }
        

        private void OnLevelCompleted(IEvent payload)
        {
            
        }

        private void OnCivilDied(IEvent payload)
        {
            _score -= configModel.GetScoreByType(ScoreType.CivilDead);
            resultModel.CivilDead++;
        }

        private void OnQuestCompleted(IEvent payload)
        {
            _score += configModel.GetScoreByType(ScoreType.QuestCompleted);
            resultModel.QuestCompleted++;
        }

        private void OnEnemyDied(IEvent payload)
        {
            _score += configModel.GetScoreByType(ScoreType.EnemyDead);
            resultModel.EnemyDead++;
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(TrooperEvent.EnemyDied, OnEnemyDied);
            dispatcher.RemoveListener(TrooperEvent.CivilDied, OnCivilDied);
            dispatcher.RemoveListener(QuestEvent.Completed, OnQuestCompleted);
            dispatcher.RemoveListener(GamePlayEvent.ReachedToExtractionPoint, OnLevelCompleted);
            dispatcher.RemoveListener(GamePlayEvent.CivilCount, OnCivilCount);
        }
    }
}
