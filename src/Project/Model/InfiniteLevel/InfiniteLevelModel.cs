/*
 * Stores infinite-mode level settings keyed by mission id and tracks one selected level. The
 * settings come either from a data object passed in or from the InfiniteData resource asset. Both
 * Load methods build a new map and a new list of mission ids in source order, and log the data as
 * JSON when it is non-empty. SetCurrentLevelById picks a level. The current-level getters then
 * read truck spawn time, drop rate, civilian count, level-up time and the enemy pool from it.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Project.Entity.Enemy;
using Assets.Scripts.Project.Entity.Enemy.InfiniteBase;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Mission;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scripts.Project.Model.InfiniteLevel
{
    /// <summary>
    /// Settings for one infinite level; the model keys levels by MissionId, not by Id.
    /// </summary>
    [Serializable]
    public class InfiniteLevelVo
    {
        public int Id;
        public int MissionId;
        public int MaxTrooper;
        public float Xp;

        public EnvironmentType EnvironmentType;
        public SuitStyle SuitStyle;
        public string TerrainKey;

        public float TruckSpawnTime;
        public float DropItemRate;
        public int CivilCount;
        public int LevelUpTime;
        public List<PoolEnemyVo> EnemyTypes;
    }

    /// <summary>
    /// Resource asset form of the level list, read by the parameterless Load.
    /// </summary>
    [Serializable]
    public class InfiniteDataObject : ScriptableObject
    {
        public List<InfiniteLevelVo> LevelList;
    }

    /// <summary>
    /// Plain data form of the level list, read by Load(InfiniteLevelDataVo).
    /// </summary>
    [Serializable]
    public class InfiniteLevelDataVo
    {
        public List<InfiniteLevelVo> InfineteLevelList;
    }

    public class InfiniteLevelModel : IInfiniteLevelModel
    {
        private Dictionary<int, InfiniteLevelVo> _infiniteLevelMap;
        private List<int> _activeLevelListIds;

        public InfiniteLevelModel()
        {
        }

        public InfiniteLevelVo CurrentLevel { get; set; }

        public void Load(InfiniteLevelDataVo infiniteLevelDataVo)
        {
            _infiniteLevelMap = new Dictionary<int, InfiniteLevelVo>();
            _activeLevelListIds = new List<int>();
            
            // An empty list leaves both collections empty, so every lookup returns null.
            if (infiniteLevelDataVo.InfineteLevelList.Count == 0)
            {
                Debug.LogWarning(("No infinite Level found!"));
                return;
            }

            Debug.Log(JsonConvert.SerializeObject(infiniteLevelDataVo));

            foreach (var level in infiniteLevelDataVo.InfineteLevelList)
            {
                _activeLevelListIds.Add(level.MissionId);
                // Two levels with the same MissionId make Dictionary.Add throw ArgumentException,
                // after the id has already gone into the id list.
                _infiniteLevelMap.Add(level.MissionId, level);
            }
        }

        public InfiniteLevelVo GetInfiniteLevelByMissionId(int id)
        {
            // Returns null for an unknown id instead of throwing.
            return !_infiniteLevelMap.ContainsKey(id) ? null : _infiniteLevelMap[id];
        }

        public void SetCurrentLevelById(int id)
        {
            // An unknown id sets CurrentLevel to null, after which the current-level getters below
            // throw NullReferenceException.
            CurrentLevel = GetInfiniteLevelByMissionId(id);
        }

        public List<int> GetActiveLevelListIds()
        {
            // Returns the model's own list, so changes made by the caller show up in later calls.
            return _activeLevelListIds;
        }

        /// <summary>
        /// Returns a new InfiniteEnemyBaseVo with default fields.
        /// </summary>
        public InfiniteEnemyBaseVo GetCurrentLevelEnemyBaseVo()
        {
            InfiniteEnemyBaseVo infiniteEnemyBaseVo = new InfiniteEnemyBaseVo();

            float randomValue = UnityEngine.Random.value;
            
            return infiniteEnemyBaseVo;
        }

        public float GetCurrentLevelTruckSpawnTimeCount()
        {
            return CurrentLevel.TruckSpawnTime;
        }

        public float GetCurrentLevelDropItemRate()
        {
            return CurrentLevel.DropItemRate;
        }

        public int GetCurrentLevelCivilCount()
        {
            return CurrentLevel.CivilCount;
        }

        public int GetLevelUpTime()
        {
            return CurrentLevel.LevelUpTime;
        }

        public List<PoolEnemyVo> GetPoolEnemyTypes()
        {
            return CurrentLevel.EnemyTypes;
        }

        public void Load()
        {
            InfiniteDataObject infiniteData = Resources.Load<InfiniteDataObject>("InfiniteData");
            _infiniteLevelMap = new Dictionary<int, InfiniteLevelVo>();
            _activeLevelListIds = new List<int>();

            if (infiniteData.LevelList.Count == 0)
            {
                Debug.LogWarning(("No infinite Level found!"));
                return;
            }

            Debug.Log(JsonConvert.SerializeObject(infiniteData));

            foreach (var level in infiniteData.LevelList)
            {
                _activeLevelListIds.Add(level.MissionId);
                _infiniteLevelMap.Add(level.MissionId, level);
            }
        }

        /// <summary>
        /// Clears the map and the selection; the mission id list stays until the next Load replaces
        /// it.
        /// </summary>
        public void Reset()
        {
            CurrentLevel = null;
            if (_infiniteLevelMap != null)
            {
                _infiniteLevelMap.Clear();
            }
        }
    }
}
