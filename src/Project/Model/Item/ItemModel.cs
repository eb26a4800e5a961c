/*
 * Keeps the item catalogue in three views that must stay in step: List in load order, _map by
 * MetaKey, and _typeListMap grouped by ItemType. OnPostConstruct creates the containers, so it
 * must run before any other call. Items come in through Add or either Load overload. Both Load
 * overloads also attach each ItemAssetVo to the item with the same MetaKey. Remove and Reset take
 * items out of all three views.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Enums;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Item
{
    public class ItemModel : IItemModel
    {
        /// <summary>
        /// Has a private setter because each Load overload replaces the whole list rather than
        /// adding to it.
        /// </summary>
        public List<ItemVo> List { get; private set; }

        [PostConstruct]
        public void OnPostConstruct()
        {
            List = new List<ItemVo>();
            _map = new Dictionary<string, ItemVo>();
            _typeListMap = new Dictionary<ItemType, List<ItemVo>>();
        }

        public void Add(ItemVo itemVo)
        {
            if (itemVo == null)
            {
                return;
            }

            // The map is filled first, so a duplicate MetaKey throws ArgumentException before List
            // or the type list is changed.
            _map.Add(itemVo.MetaKey, itemVo);
            List.Add(itemVo);

            if (!_typeListMap.ContainsKey(itemVo.Type))
            {
                _typeListMap.Add(itemVo.Type, new List<ItemVo>());
            }

            _typeListMap[itemVo.Type].Add(itemVo);
        }

        /// <summary>
        /// Matches UnlockLevel exactly and keeps List order. For level 3, an item with UnlockLevel
        /// 1 is left out.
        /// </summary>
        public List<ItemVo> GetUnlockedItem(int level)
        {
            var itemList = new List<ItemVo>();
            for (int i = 0; i < List.Count; i++)
            {
                if (List[i].UnlockLevel == level)
                {
                    itemList.Add(List[i]);
                }
            }

            return itemList;
        }

        public ItemVo GetByKey(string key)
        {
            return !_map.ContainsKey(key) ? null : _map[key];
        }

        public string GetRandomWeaponKey()
        {
            // Needs at least one Weapon item loaded. With none, the indexer throws
            // KeyNotFoundException. Random.Range with int bounds excludes the upper bound, so a
            // list of 4 yields an index from 0 to 3.
            List<ItemVo> weaponItemsList = _typeListMap[ItemType.Weapon];
            return weaponItemsList[Random.Range(0, weaponItemsList.Count)].MetaKey;
        }

        public List<ItemVo> GetListByType(ItemType type)
        {
            // Returns the stored list itself when the type is present, so changes made by a caller
            // reach the model. Remove depends on this to update the type list.
            return !_typeListMap.ContainsKey(type) ? new List<ItemVo>() : _typeListMap[type];
        }

        public void Remove(string key)
        {
            // The key must exist: GetByKey returns null for an unknown key, and the next line then
            // throws.
            ItemVo itemVo = GetByKey(key);

            List<ItemVo> typeList = GetListByType(itemVo.Type);
            typeList.Remove(itemVo);

            List.Remove(itemVo);
            _map.Remove(itemVo.MetaKey);
        }

        public void Load()
        {
            // Replaces List with a copy of the asset's list, so later Add and Reset calls leave the
            // cached asset untouched.
            var itemDataObject = Resources.Load<ItemDataObject>("ItemData");
            // An empty list returns here before the maps are filled, so List is set but GetByKey
            // finds nothing.
            List = new List<ItemVo>(itemDataObject.List);
            if (List.Count == 0)
            {
                Debug.LogWarning("No item found!");
                return;
            }

            var itemAssetDataObject = Resources.Load<ItemAssetDataObject>("ItemAssetData");
            if (itemAssetDataObject.List.Count == 0)
            {
                Debug.LogWarning("No item asset found!");
                return;
            }

            // The maps are not cleared here, so loading into a model that already holds items
            // throws on the first repeated MetaKey. Call Reset first.
            foreach (ItemVo vo in List)
            {
                if (!_typeListMap.ContainsKey(vo.Type))
                {
                    _typeListMap.Add(vo.Type, new List<ItemVo>());
                }

                _map.Add(vo.MetaKey, vo);
                _typeListMap[vo.Type].Add(vo);
            }

            foreach (ItemAssetVo vo in itemAssetDataObject.List)
            {
                // Each asset's MetaKey must belong to a loaded item, or the indexer throws.
                _map[vo.MetaKey].Asset = vo;
            }
        }

        public void Load(ItemGroupVo itemGroupVo)
        {
            // List becomes the group's own list, so later Add, Remove and Reset calls change
            // itemGroupVo.ItemList as well.
            List = itemGroupVo.ItemList;
            if (List.Count == 0)
            {
                Debug.LogWarning("No item found!");
                return;
            }

            var itemAssetDataObject = Resources.Load<ItemAssetDataObject>("ItemAssetData");
            if (itemAssetDataObject.List.Count == 0)
            {
                Debug.LogWarning("No item asset found!");
                return;
            }


            foreach (ItemVo vo in List)
            {
                if (!_typeListMap.ContainsKey(vo.Type))
                {
                    _typeListMap.Add(vo.Type, new List<ItemVo>());
                }

                _map.Add(vo.MetaKey, vo);
                _typeListMap[vo.Type].Add(vo);
            }

            foreach (ItemAssetVo vo in itemAssetDataObject.List)
            {
                // Unlike the parameterless overload, an unknown asset key is logged and skipped
                // instead of throwing.
                if (_map.ContainsKey(vo.MetaKey))
                {
                    _map[vo.MetaKey].Asset = vo;
                }
                else
                {
                    Debug.LogError(vo.MetaKey);
                }
            }
        }

        /// <summary>
        /// Clears all three views together so they stay consistent.
        /// </summary>
        public void Reset()
        {
            _map.Clear();
            _typeListMap.Clear();
            List.Clear();
        }

        private Dictionary<string, ItemVo> _map;
        private Dictionary<ItemType, List<ItemVo>> _typeListMap;
    }
}
