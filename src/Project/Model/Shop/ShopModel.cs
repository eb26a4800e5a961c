/*
 * Builds the shop catalogue from a purchase group. Each product is paired by MetaKey with its
 * thumbnail from the PurchaseAssetData resource, and the resulting PurchaseVo objects are indexed
 * both by id and by reward currency. Load is the entry point and Add does the indexing, while
 * GetById and GetListByType read the two maps. Reset empties both maps so Load can start fresh.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Purchase;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Shop
{
    public class ShopModel : IShopModel
    {
        /// <summary>
        /// Products grouped by the currency their reward pays out.
        /// </summary>
        private Dictionary<CurrencyType, List<PurchaseVo>> _typeListMap;
        private Dictionary<string, PurchaseVo> _map;

        public List<PurchaseDataVo> List { get; private set; }

        [PostConstruct]
        public void OnPostConstruct()
        {
            _typeListMap = new Dictionary<CurrencyType, List<PurchaseVo>>();
            _map = new Dictionary<string, PurchaseVo>();
        }

        public void Add(PurchaseVo purchaseVo)
        {
            if (purchaseVo == null)
                return;

            // The id map replaces a duplicate id, but the type list below is appended each time,
            // so adding the same id twice leaves two entries there until Reset.
            if (_map.ContainsKey(purchaseVo.Id))
                _map[purchaseVo.Id] = purchaseVo;
            else
                _map.Add(purchaseVo.Id, purchaseVo);

            if (!_typeListMap.ContainsKey(purchaseVo.Reward.CurrencyType))
                _typeListMap.Add(purchaseVo.Reward.CurrencyType, new List<PurchaseVo>());

            _typeListMap[purchaseVo.Reward.CurrencyType].Add(purchaseVo);
        }

        public PurchaseVo GetById(string id)
        {
            if (id == null) return null;

            return !_map.ContainsKey(id) ? null : _map[id];
        }

        public void Reset()
        {
            _typeListMap.Clear();
            _map.Clear();
        }

        public void Load(PurchaseGroupVo groupVo)
        {

            if (groupVo.PurchaseList.Count == 0)
            {
                Debug.LogWarning("No product found!");
                return;
            }

            // Loaded from a Resources folder asset; a product is offered only if this asset's List
            // has an entry with a matching MetaKey.
            var purchaseAssetDataObject = Resources.Load<PurchaseAssetDataObject>("PurchaseAssetData");

            foreach (var purchaseDataVo in groupVo.PurchaseList)
            {
                // Products whose reward is in the same currency as their purchase type are left
                // out of the catalogue.
                if (purchaseDataVo.Type == PurchaseType.Coin && purchaseDataVo.Reward.CurrencyType == CurrencyType.Coin)
                    continue;

                if (purchaseDataVo.Type == PurchaseType.Medal && purchaseDataVo.Reward.CurrencyType == CurrencyType.Medal)
                    continue;

                var assetDataVo = purchaseAssetDataObject.List.FirstOrDefault(i => i.MetaKey == purchaseDataVo.MetaKey);
                if (assetDataVo != null)
                {
                    // The incoming data object also receives the thumbnail, not just the new
                    // PurchaseVo.
                    purchaseDataVo.Thumbnail = assetDataVo.Thumbnail;
                    
                    // Id is set to the MetaKey, so GetById expects a MetaKey; LocalizedCurrency is
                    // just the price's default ToString.
                    var vo = new PurchaseVo()
                    {
                        MetaKey = purchaseDataVo.MetaKey,
                        Type = purchaseDataVo.Type,
                        Id = purchaseDataVo.MetaKey,
                        Price = purchaseDataVo.Price,
                        Name = purchaseDataVo.Name,
                        LocalizedCurrency = purchaseDataVo.Price.ToString(),
                        Reward = purchaseDataVo.Reward,
                        Thumbnail = assetDataVo.Thumbnail,
                    };
                    
                    Add(vo);
                }
                else
                {
                    Debug.LogWarning(purchaseDataVo.MetaKey + " is thumbnail not found!");
                }
            }
        }

        public List<PurchaseVo> GetListByType(CurrencyType type)
        {
            // Unknown types get a fresh empty list. Known types return the stored list itself, so
            // a caller's changes alter the catalogue.
            return !_typeListMap.ContainsKey(type) ? new List<PurchaseVo>() : _typeListMap[type];
        }
    }
}
