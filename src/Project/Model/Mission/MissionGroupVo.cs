/*
 * Serializable holder of mission and level lists, passed to MissionModel.Load(MissionGroupVo).
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Project.Model.Mission
{
    [Serializable]
    public class MissionGroupVo
    {
        public List<MissionVo> MissionList;
        public List<LevelVo> LevelList;
    }
}
