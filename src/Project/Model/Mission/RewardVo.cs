/*
 * A serializable reward entry for a level. Its RewardType and CurrencyType enums are read from
 * JSON names matching the field names.
 */
using System;
using Assets.Scripts.Project.Enums;
using Newtonsoft.Json;

namespace Assets.Scripts.Project.Model.Mission
{
    [Serializable]
    public class RewardVo
    {
        [JsonProperty(PropertyName = "RewardType")]
        public RewardType RewardType;

        public int Count;

        public int Id;

        public int LevelId;

        [JsonProperty(PropertyName = "CurrencyType")]
        public CurrencyType CurrencyType;

        public string ItemKey;
    }
}
