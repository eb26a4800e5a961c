/*
 * A serializable mission record, keyed by MetaIndex in MissionModel. Its Levels list and star
 * requirement are filled in at load time.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Project.Model.Mission
{
    [Serializable]
    public class MissionVo
    {
        public int MetaIndex;
        [Obsolete]
        public int NextMissionId;

        public int PreMissionId;
        public int FirstLevelId;
        /// <summary>
        /// Overwritten by MissionModel.Load(MissionGroupVo) for every mission except the first.
        /// </summary>
        public int UnlockStarCount;
        public float MinVersion;

        /// <summary>
        /// Not serialized. It is rebuilt from LevelList on every MissionModel load.
        /// </summary>
        [NonSerialized]
        public List<LevelVo> Levels;
    }
}
