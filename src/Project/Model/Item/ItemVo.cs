/*
 * A serializable item record: combat stats, price, unlock level, and a runtime link to its asset.
 * ItemModel indexes these records by MetaKey and groups them by Type.
 */
using System;
using Assets.Scripts.Project.Enums;
using Newtonsoft.Json;

namespace Assets.Scripts.Project.Model.Item
{
    [Serializable]
    public class ItemVo
    {
        public string Id;
        public string MetaKey;

        /// <summary>
        /// The JSON name "ItemType" is mapped onto this field, Type.
        /// </summary>
        [JsonProperty(PropertyName = "ItemType")]
        public ItemType Type;

        [JsonProperty(PropertyName = "SkillType")]
        public SkillType SkillType;

        public int UnlockLevel;

        public float Damage;
        public float Range;

        public float AttackSpeed;

        public int RaundPerAttack;

        public int Coin;

        public float Accuracy;
        
        /// <summary>
        /// Not serialized. ItemModel's Load overloads fill it from the asset data with the matching
        /// MetaKey.
        /// </summary>
        [NonSerialized]
        public ItemAssetVo Asset;
    }
}
