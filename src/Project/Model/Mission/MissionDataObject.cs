/*
 * A ScriptableObject asset loaded from Resources as "MissionData". MissionModel.Load() takes both
 * lists from it by reference.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Mission
{
    [Serializable]
    public class MissionDataObject : ScriptableObject
    {
        public List<MissionVo> MissionList;
        public List<LevelVo> LevelList;
    }
}
