/*
 * A serializable level record. MissionModel links it to its mission through MissionId, indexes it
 * by Id, and chains it to the next level through NextLevelId.
 */
using System;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Vo;
using Newtonsoft.Json;

namespace Assets.Scripts.Project.Model.Mission
{
    [Serializable]
    public class LevelVo
    {
        public int Id;
        public int MissionId;
        /// <summary>
        /// 0 marks the last level of its mission. IsMissionCompleted and LastLevelIdByMissionId
        /// test for this value.
        /// </summary>
        public int NextLevelId;

        public int MaxTrooper;

        public CurrencyVo Cost;

        [JsonProperty(PropertyName = "MissionLevelType")]
        public MissionLevelType MissionLevelType;

        public float Xp;

        public RewardVo[] RewardList;

        /// <summary>
        /// The IsCompleted flag on these quests is runtime state. It is set by SetQuestCompleted
        /// and cleared by ResetCurrentLevel.
        /// </summary>
        public QuestVo[] QuestList;

        public int StarDownLimit;
        public int StarUpLimit;

        public int GrenadeCount;
        
        public int MedalMultiplier;

        [JsonProperty(PropertyName = "EnvironmentType")]
        public EnvironmentType EnvironmentType;

        [JsonProperty(PropertyName = "SuitStyle")]
        public SuitStyle SuitStyle;

        /// <summary>
        /// Not serialized. Set on every load from _missionMap[MissionId]. The attribute applies
        /// only to this field.
        /// </summary>
        [NonSerialized]
        public MissionVo Mission;
        public int SlotIndex;
        public string TerrainKey;
        public int CivilCount;
    }
}
