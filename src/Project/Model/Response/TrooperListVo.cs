/*
 * Serializable wrapper holding a TrooperVo array under the field name groupList.
 */
using System;
using Assets.Scripts.Project.Model.Trooper;

namespace Assets.Scripts.Project.Model.Response
{
    [Serializable]
    public class TrooperListVo
    {
        public TrooperVo[] groupList;
    }
}
