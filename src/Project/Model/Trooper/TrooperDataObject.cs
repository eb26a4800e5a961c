/*
 * Unity asset holding the list of trooper definitions; TrooperGroupVo is a plain serializable list
 * of the same shape.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Trooper
{
    [Serializable]
    public class TrooperGroupVo
    {
        public List<TrooperVo> GroupList;
    }

    [Serializable]
    public class TrooperDataObject : ScriptableObject
    {
        public List<TrooperVo> GroupList;
    }
}
