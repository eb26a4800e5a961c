/*
 * Declares access to game configuration. It loads either with defaults or from a ConfigInitVo, and
 * gives XP progress, a score for each ScoreType, the revive cost and infinite-mode score data.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.InfiniteLevel;
using Assets.Scripts.Project.Model.Vo;

namespace Assets.Scripts.Project.Model.Config
{
    public interface IConfigModel
    {
        void Load();
        void Load(ConfigInitVo configInitVo);
        float GetCurrentXpPercentage();
        int GetScoreByType(ScoreType type);
        int GetRequiredXp();
        /// <summary>
        /// GetReviveCost is a read-only property despite its name, so it is read without
        /// parentheses.
        /// </summary>
        int GetReviveCost { get; }
        void UpdateXp(float xp, int level);
        InfiniteScoreVo GetInfiniteScoreData();
        void Reset();
    }
}
