/*
 * Keeps two separate purchase collections. The catalogue of PurchaseDataVo entries comes from an
 * asset or a group and is indexed by MetaKey in _dataMap. PurchaseVo products are added one at a
 * time, indexed by Id and grouped by Type. OnPostConstruct must run first to create the maps. Each
 * Load overload runs once until Reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Project.Enums;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Purchase
{
    public class PurchaseModel : IPurchaseModel
    {
        public List<PurchaseDataVo> List { get; private set; }

        [PostConstruct]
        public void OnPostConstruct()
        {
            _map = new Dictionary<string, PurchaseVo>();
            _dataMap = new Dictionary<string, PurchaseDataVo>();
            _typeListMap = new Dictionary<PurchaseType, List<PurchaseVo>>();
        }

        public void Add(PurchaseVo purchaseVo)
        {
            if (purchaseVo == null)
            {
                return;
            }

            // Re-adding an Id replaces the map entry, but the type list below still appends it, so
            // that list can hold both the old and the new object.
            if (_map.ContainsKey(purchaseVo.Id))
            {
                _map[purchaseVo.Id] = purchaseVo;
            }
            else
            {
                _map.Add(purchaseVo.Id, purchaseVo);
            }


            if (!_typeListMap.ContainsKey(purchaseVo.Type))
            {
                _typeListMap.Add(purchaseVo.Type, new List<PurchaseVo>());
            }

            _typeListMap[purchaseVo.Type].Add(purchaseVo);
        }

        public PurchaseVo GetById(string id)
        {
            if (id == null)
            {
                return null;
            }

            return !_map.ContainsKey(id) ? null : _map[id];
        }

        public PurchaseDataVo GetByIdFromDataMap(string id)
        {
            // Unlike GetById, there is no null check, so a null id makes the dictionary throw
            // ArgumentNullException.
            return !_dataMap.ContainsKey(id) ? null : _dataMap[id];
        }

        public List<PurchaseVo> GetListByType(PurchaseType type)
        {
            // Returns the stored list itself when the type is present, so changes made by a caller
            // reach the model.
            return !_typeListMap.ContainsKey(type) ? new List<PurchaseVo>() : _typeListMap[type];
        }

        public void Load()
        {
            if (_isLoaded)
            {
                return;
            }

            var purchaseDataObject = Resources.Load<PurchaseDataObject>("PurchaseData");
            // List is filled before the empty check, so it is set even when the asset has no
            // entries.
            List = new List<PurchaseDataVo>();
            foreach (PurchaseDataVo dataVo in purchaseDataObject.List)
            {
                List.Add(dataVo);
            }

            if (purchaseDataObject.List.Count == 0)
            {
                Debug.LogWarning("No product found!");
                return;
            }

            foreach (PurchaseDataVo vo in List)
            {
                // A null key ends the load: later entries stay out of _dataMap and _isLoaded stays
                // false. A repeated MetaKey throws on Add instead.
                if (vo.MetaKey == null)
                {
                    Debug.LogWarning("Purchase data key cannot be null");
                    return;
                }

                _dataMap.Add(vo.MetaKey, vo);
            }

            _isLoaded = true;
        }

        public void Load(PurchaseGroupVo groupVo)
        {
            if (_isLoaded)
            {
                return;
            }

            // Uses the group's own list, so the type and thumbnail changes below are made to the
            // caller's objects.
            List = groupVo.PurchaseList;

            if (groupVo.PurchaseList.Count == 0)
            {
                Debug.LogWarning("No product found!");
                return;
            }

            var purchaseAssetDataObject = Resources.Load<PurchaseAssetDataObject>("PurchaseAssetData");

            foreach (PurchaseDataVo purchaseDataVo in groupVo.PurchaseList)
            {
                // Every entry needs a non-null Reward here. Currencies other than Coin and Medal
                // keep the Type read from JSON.
                if (purchaseDataVo.Reward.CurrencyType == CurrencyType.Coin)
                {
                    purchaseDataVo.Type = PurchaseType.Coin;
                }
                else if (purchaseDataVo.Reward.CurrencyType == CurrencyType.Medal)
                {
                    purchaseDataVo.Type = PurchaseType.Medal;
                }

                // Linear search for the first asset with the same MetaKey, repeated for each
                // entry.
                PurchaseAssetDataVo assetDataVo = purchaseAssetDataObject.List.FirstOrDefault(
                    i => i.MetaKey == purchaseDataVo.MetaKey);

                if (assetDataVo != null)
                {
                    purchaseDataVo.Thumbnail = assetDataVo.Thumbnail;
                }
                else
                {
                    Debug.LogWarning(purchaseDataVo.MetaKey + " Meta key not found!");
                }

                _dataMap.Add(purchaseDataVo.MetaKey, purchaseDataVo);
            }

            _isLoaded = true;
        }

        /// <summary>
        /// List is not cleared and keeps the last catalogue until the next Load replaces it.
        /// </summary>
        public void Reset()
        {
            _map.Clear();
            _dataMap.Clear();
            _typeListMap.Clear();
            _isLoaded = false;
        }

        private Dictionary<string, PurchaseVo> _map;
        private Dictionary<string, PurchaseDataVo> _dataMap;
        private Dictionary<PurchaseType, List<PurchaseVo>> _typeListMap;

        private bool _isLoaded;
    }
}
