/*
 * Declares level results. It records either a ResultVo or a level with its score, looks results up
 * by id or takes the last one, totals stars, turns a score into a star count, and keeps settable
 * tallies of civilians, enemies and completed quests.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Model.Vo;

namespace Assets.Scripts.Project.Model.Result
{
    public interface IResultModel
    {
        void Add(LevelVo vo, int score);
        void Add(ResultVo result);
        ResultVo GetById(int id);
        void Reset();
        void Load();
        int GetTotalStarCount();
        LevelVo CurrentLevel { get; }
        int GetCurrentLevelId();
        int CalculateStarCount(int score);
        int CivilDead { get; set; }
        int EnemyDead { get; set; }
        int QuestCompleted { get; set; }
        void ResetData();
        ResultVo GetLastResult();
    }
}
