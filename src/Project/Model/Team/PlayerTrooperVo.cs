/*
 * Holds an owned trooper's saved state: the weapon inventory id, the trooper key and one level
 * entry per skill type, with upgrade rules read from the linked TrooperVo. Init builds a lookup
 * from Levels and must run before any skill call. Trooper must also be set before the max-level,
 * value and cost queries. TeamModel does both when it loads or adds a trooper.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Trooper;
using Newtonsoft.Json;

namespace Assets.Scripts.Project.Model.Team
{
    [Serializable]
    public class PlayerTrooperLevelVo
    {
        /// <summary>
        /// Serialized to JSON under the name SkillValueType.
        /// </summary>
        [JsonProperty(PropertyName = "SkillValueType")]
        public SkillValueType Type;
        public int Value;
    }

    [Serializable]
    public class PlayerTrooperVo
    {
        public int WeaponInventoryId;
        public string TrooperKey;
        [NonSerialized]
        public bool IsAssigned;
        public List<PlayerTrooperLevelVo> Levels;

        
        [NonSerialized]
        private Dictionary<SkillValueType,PlayerTrooperLevelVo> _levelsMap;
        [NonSerialized]
        public TrooperVo Trooper;

        public void Init()
        {
            _levelsMap = new Dictionary<SkillValueType, PlayerTrooperLevelVo>();
            // A skill type listed twice makes Dictionary.Add throw, and a type not listed makes
            // later lookups throw.
            foreach (var playerTrooperLevelVo in Levels)
            {
                _levelsMap.Add(playerTrooperLevelVo.Type, playerTrooperLevelVo);
            }
        }

        public int GetSkillLevel(SkillValueType type)
        {
            // Accuracy and Range have no level of their own here and read Attack's level.
            if (type == SkillValueType.Accuracy || type == SkillValueType.Range)
                type = SkillValueType.Attack;
            return _levelsMap[type].Value;
        }

        public int GetSkillMaxLevel(SkillValueType type)
        {
            return Trooper.GetSkillMaxLevel(type);
        }

        public bool UpgradeSkillLevel(SkillValueType type)
        {
            // Returns true only if another upgrade remains afterward. Example with max 5: level 3
            // goes to 4 and returns true, level 4 goes to 5 and returns false, and level 5 stays
            // unchanged and returns false.
            if (GetSkillLevel(type) == Trooper.GetSkillMaxLevel(type))
                return false;
            
            if (GetSkillLevel(type) + 1 == Trooper.GetSkillMaxLevel(type))
            {
                _levelsMap[type].Value++;
                return false;
            }
            _levelsMap[type].Value++;
            return true;
        }

        public float GetSkillValue(SkillValueType type)
        {
            return Trooper.GetSkillUpgradeLevel(type, GetSkillLevel(type)).Value;

        }

        public int GetTotalSkillLevel()
        {
            var totalLevel = 0;
            // Sums the raw list, so every entry counts once, with no mapping of Accuracy and Range
            // to Attack.
            foreach (var playerTrooperLevelVo in Levels)
            {
                totalLevel +=playerTrooperLevelVo.Value;
            }
            return totalLevel;
        }

        public float GetSkillPercent(SkillValueType type)
        {
            // The cast avoids integer division. Example: level 2 of max 5 gives 0.4.
            return (float)GetSkillLevel(type) / Trooper.GetSkillMaxLevel(type);
        }

        public int UpgradeAmount(SkillValueType type)
        {
            // The cost comes from the upgrade entry for the trooper's current level.
            return Trooper.GetSkillUpgradeLevel(type, GetSkillLevel(type)).UpgradeItemCount;
        }

        public string UpgradeItemKey(SkillValueType type)
        {
            return Trooper.GetSkillUpgradeLevel(type, GetSkillLevel(type)).UpgradeItemKey;
        }
    }
}
