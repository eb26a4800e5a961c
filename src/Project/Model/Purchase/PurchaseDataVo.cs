/*
 * Serializable purchase records: a response shape with a reward and thumbnail, and the catalogue
 * entry that PurchaseModel stores by MetaKey. The entry's thumbnail is filled in from asset data
 * rather than JSON.
 */
using System;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Vo;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Purchase
{
    [Serializable]
    public class PurchaseDataResponseVo
    {
        public string MetaKey;
        public PurchaseType Type;
        public CurrencyVo RewardId;

        public Sprite Thumbnail;
    }

    [Serializable]
    public class PurchaseDataVo
    {
        public string MetaKey;

        public int Price;

        public string Name;

        /// <summary>
        /// PurchaseModel.Load(PurchaseGroupVo) overwrites this from the reward's currency when that
        /// currency is Coin or Medal.
        /// </summary>
        [JsonProperty(PropertyName = "PurchaseType")]
        public PurchaseType Type;

        public CurrencyVo Reward;

        /// <summary>
        /// Left out of JSON and filled from PurchaseAssetData by the group load.
        /// </summary>
        [JsonIgnore]
        public Sprite Thumbnail;
    }
}
