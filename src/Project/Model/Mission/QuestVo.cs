/*
 * A serializable quest record attached to a level. IsCompleted is runtime-only state, set by
 * MissionModel.SetQuestCompleted and cleared by ResetCurrentLevel.
 */
using System;
using Assets.Scripts.Project.Enums;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Mission
{
    [Serializable]
    public class QuestVo
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "QuestType")]
        public QuestType QuestType;
        public string MetaKey;
        public int Id;
        public bool IsCompulsory;
        [HideInInspector]
        public int LevelId;

        [Newtonsoft.Json.JsonProperty(PropertyName = "MetaOrder")]
        public int MetaOrder;

        [NonSerialized]
        public bool IsCompleted;
    }
}
