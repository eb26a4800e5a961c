/*
 * Declares mission and level progress: lookups by id, counts, completion for each QuestType, a
 * survival quest flag, and moving ahead through NextMission with a star count.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Enums;

namespace Assets.Scripts.Project.Model.Mission
{
    public interface IMissionModel
    {
        /// <summary>
        /// Current is read-only here, so callers can change it only through methods such as
        /// SetCurrentById and NextMission, while CurrentLevel also has a setter.
        /// </summary>
        MissionVo Current { get; }
        LevelVo CurrentLevel { get; set; }
        bool IsMissionCompleted { get; }
        List<MissionVo> List { get; }

        void ResetCurrentLevel();
        void NextMission(int starCount);

        void SetCurrentLevelById(int id);
        void SetCurrentById(int id);
        void SetQuestCompleted(QuestType questType);
        void Load();
        void Load(MissionGroupVo missionGroupVo);
        LevelVo GetLevelById(int id);
        MissionVo GetById(int id);
        int LevelCount { get; }
        int MissionCount { get; }
        int LastLevelIdByMissionId(int id);
        LevelVo GetFirstlockLevel();
        bool HasSurvivalQuest { get; }
        void Reset();
    }
}
