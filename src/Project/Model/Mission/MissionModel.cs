/*
 * Holds the missions and levels, indexes missions by MetaIndex and levels by Id, and links each
 * level to its mission. It also tracks the current mission and level. Either Load overload runs
 * once until Reset clears _isLoaded. The group overload also computes each mission's star
 * requirement from the mission before it. Quest progress is marked on the current level and
 * announced through the context dispatcher.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Vo;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Project.Model.Mission
{
    public class MissionModel : IMissionModel
    {
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        [Inject]
        public Result.IResultModel resultModel { get; set; }

        /// <summary>
        /// Changed only by NextMission, SetCurrentLevelById and SetCurrentById.
        /// </summary>
        public MissionVo Current
        {
            get { return _current; }
        }

        public LevelVo CurrentLevel
        {
            get { return _currentLevel; }
            set { _currentLevel = value; }
        }

        public List<MissionVo> List
        {
            get { return _list; }
        }

        public List<LevelVo> LevelList
        {
            get { return _levelList; }
        }

        public int LevelCount
        {
            get { return _levelList.Count; }
        }

        /// <summary>
        /// Drops the lists handed in at load time without emptying them, so a cached asset can be
        /// loaded again.
        /// </summary>
        public void Reset()
        {
            _isLoaded = false;
            _current = null;
            _currentLevel = null;
            _list = new List<MissionVo>();
            _levelList = new List<LevelVo>();
            _missionMap?.Clear();
            _missionLevelMap?.Clear();
        }

        /// <summary>
        /// True when any quest of the current level is a Defend quest. CurrentLevel must be set, or
        /// this throws.
        /// </summary>
        public bool HasSurvivalQuest
        {
            get
            {
                foreach (QuestVo quest in CurrentLevel.QuestList)
                {
                    if (quest.QuestType == QuestType.Defend)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Moves to mission MetaIndex + 1 only if it exists and startCount reaches its
        /// UnlockStarCount. For example, with UnlockStarCount 6, passing 5 changes nothing. On
        /// success, each of its levels is passed to resultModel.Add with 0, and the current level
        /// becomes the mission's FirstLevelId level.
        /// </summary>
        public void NextMission(int startCount)
        {
            MissionVo missionVo = GetById(Current.MetaIndex + 1);
            if (missionVo == null)
            {
                return;
            }

            if (startCount < missionVo.UnlockStarCount)
            {
                return;
            }

            foreach (LevelVo level in missionVo.Levels)
            {
                resultModel.Add(level, 0);
            }

            _current = missionVo;
            _currentLevel = _missionLevelMap[_current.FirstLevelId];
        }

        public void ResetCurrentLevel()
        {
            if (_currentLevel == null)
            {
                return;
            }

            // Clearing the flags lets the quests complete again on a replay, since
            // SetQuestCompleted skips quests already marked.
            for (int i = 0; i < _currentLevel.QuestList.Length; i++)
            {
                _currentLevel.QuestList[i].IsCompleted = false;
            }
        }

        public void Load(MissionGroupVo missionGroupVo)
        {
            // Before Reset, a second load is ignored even if it brings different data.
            if (_isLoaded)
            {
                return;
            }

            _list = missionGroupVo.MissionList;

            if (_list.Count == 0)
            {
                Debug.LogWarning("No mission found!");
                return;
            }

            _missionMap = new Dictionary<int, MissionVo>();

            foreach (MissionVo vo in _list)
            {
                // Levels is rebuilt on every load so that links from an earlier load are not kept.
                vo.Levels = new List<LevelVo>();
                _missionMap.Add(vo.MetaIndex, vo);
            }

            _levelList = missionGroupVo.LevelList;

            if (_list.Count == 0)
            {
                Debug.LogWarning("No level found!");
                return;
            }

            _missionLevelMap = new Dictionary<int, LevelVo>();

            foreach (LevelVo vo in _levelList)
            {
                // MissionId must match a loaded MetaIndex, or this throws KeyNotFoundException. A
                // repeated level Id throws ArgumentException two lines below.
                vo.Mission = _missionMap[vo.MissionId];
                vo.Mission.Levels.Add(vo);
                _missionLevelMap.Add(vo.Id, vo);
            }

            // Mission i + 1 needs floor(levels of i × 3 / 2) + (FirstLevelId of i − 1) × 3 stars.
            // Mission 1 with 4 levels starting at level 1 gives 6 + 0 = 6. Mission 2 with 5 levels
            // starting at level 5 gives 7 + 12 = 19. MetaIndex keys must run from 1 to the mission
            // count for these lookups.
            for (int i = 1; i < _missionMap.Values.Count; i++)
            {
                int unlockCount = Mathf.FloorToInt(_missionMap[i].Levels.Count * 3 / 2f) +
                                  (_missionMap[i].FirstLevelId - 1) * 3;

                _missionMap[i + 1].UnlockStarCount = unlockCount;
            }

            _isLoaded = true;
        }

        public void Load()
        {
            if (_isLoaded)
            {
                return;
            }

            // Same steps as the group overload, using the Resources asset. UnlockStarCount is not
            // computed here, so the values stored in the asset stay.
            var missionDataObject = Resources.Load<MissionDataObject>("MissionData");

            _list = missionDataObject.MissionList;

            if (_list.Count == 0)
            {
                Debug.LogWarning("No mission found!");
                return;
            }

            _missionMap = new Dictionary<int, MissionVo>();

            foreach (MissionVo vo in _list)
            {
                vo.Levels = new List<LevelVo>();
                _missionMap.Add(vo.MetaIndex, vo);
            }

            _levelList = missionDataObject.LevelList;

            if (_list.Count == 0)
            {
                Debug.LogWarning("No level found!");
                return;
            }

            _missionLevelMap = new Dictionary<int, LevelVo>();

            foreach (LevelVo vo in _levelList)
            {
                vo.Mission = _missionMap[vo.MissionId];
                vo.Mission.Levels.Add(vo);
                _missionLevelMap.Add(vo.Id, vo);
            }

            _isLoaded = true;
        }

        /// <summary>
        /// An unknown id leaves both the current level and the current mission as they were.
        /// </summary>
        public void SetCurrentLevelById(int id)
        {
            if (!_missionLevelMap.ContainsKey(id))
            {
                return;
            }

            _currentLevel = _missionLevelMap[id];

            _current = _currentLevel.Mission;
        }

        /// <summary>
        /// Takes the mission from CurrentLevel, so CurrentLevel must already be set.
        /// </summary>
        public void SetCurrentById(int id)
        {
            _current = _currentLevel.Mission;
        }

        public bool IsMissionCompleted
        {
            get { return CurrentLevel.NextLevelId == 0; }
        }

        /// <summary>
        /// Marks only the first unfinished quest of the given type on each call, and sends it as
        /// the event payload. Two Defend quests therefore need two calls.
        /// </summary>
        public void SetQuestCompleted(QuestType type)
        {
            foreach (QuestVo quest in CurrentLevel.QuestList)
            {
                if (quest.QuestType != type || quest.IsCompleted)
                {
                    continue;
                }

                quest.IsCompleted = true;
                dispatcher.Dispatch(GamePlayEvent.QuestCompleted, quest);
                break;
            }
        }

        public LevelVo GetLevelById(int id)
        {
            return !_missionLevelMap.ContainsKey(id) ? null : _missionLevelMap[id];
        }

        public MissionVo GetById(int id)
        {
            return !_missionMap.ContainsKey(id) ? null : _missionMap[id];
        }

        /// <summary>
        /// Scans result ids 1 to LevelCount and returns the first level with zero stars. Null
        /// means none was found.
        /// </summary>
        public LevelVo GetFirstlockLevel()
        {
            for (int i = 1; i <= LevelList.Count; i++)
            {
                ResultVo levelVo = resultModel.GetById(i);
                if (levelVo == null)
                {
                    continue;
                }

                if (levelVo.Star == 0)
                {
                    return levelVo.Level;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the Id of the mission's level whose NextLevelId is 0, or 0 if there is none. An
        /// unknown mission id throws, because the indexer is used.
        /// </summary>
        public int LastLevelIdByMissionId(int id)
        {
            MissionVo missionVo = _missionMap[id];

            foreach (LevelVo level in missionVo.Levels)
            {
                if (level.NextLevelId == 0)
                {
                    return level.Id;
                }
            }

            return 0;
        }

        public int MissionCount
        {
            get { return _list.Count; }
        }

        private MissionVo _current;
        private LevelVo _currentLevel;

        private Dictionary<int, MissionVo> _missionMap;
        private Dictionary<int, LevelVo> _missionLevelMap;
        private List<MissionVo> _list;
        private List<LevelVo> _levelList;

        /// <summary>
        /// Set only at the end of a full load. The early returns leave it false, so a later Load
        /// tries again.
        /// </summary>
        private bool _isLoaded;
    }
}
