/*
 * Serializable wrapper holding an AssignedTrooperVo array under the field name groupList.
 */
using System;
using Assets.Scripts.Project.Model.Team;

namespace Assets.Scripts.Project.Model.Response
{
    [Serializable]
    public class MissionTrooperListVo
    {
        public AssignedTrooperVo[] groupList;
    }
}
