/*
 * Indexes the player's inventory entries three ways: by inventory id, by item meta key and by item
 * type. Player.Inventory remains the saved list. Load walks the saved entries, attaches each
 * entry's ItemVo from the item model and indexes it. Add and RemoveByKey change the player list
 * and all three indexes together, keeping them in step. The queries read the indexes to find
 * unused entries, distinct unused items and counts. New entry ids come from a static counter that
 * Load sets to the highest saved id.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Vo;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Inventory
{
    public class InventoryModel : IInventoryModel
    {
        /// <summary>
        /// Static, so one counter is shared by every instance and survives Reset; before any Load
        /// the first generated id is 1000000000.
        /// </summary>
        private static int _uniqueId = 999999999;

        private Dictionary<int, InventoryVo> _map; //inventory id > inventoryVo
        private Dictionary<string, List<InventoryVo>> _itemMap; // item key > inventoryVos
        /// <summary>
        /// Item type &gt; inventoryVos; the lists in this map and in _itemMap are handed out
        /// directly by the getters.
        /// </summary>
        private Dictionary<ItemType, List<InventoryVo>> _typeListMap;

        [Inject]
        public IPlayerModel playerModel { get; set; }

        [Inject]
        public IItemModel itemModel { get; set; }

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        /// <summary>
        /// The dictionaries exist only after the injector calls this, so Reset, Add and Load depend
        /// on it having run.
        /// </summary>
        [PostConstruct]
        public void OnPostConstruct()
        {
            _map = new Dictionary<int, InventoryVo>();
            _itemMap = new Dictionary<string, List<InventoryVo>>();
            _typeListMap = new Dictionary<ItemType, List<InventoryVo>>();
        }

        public void Reset()
        {
            _map.Clear();
            _typeListMap.Clear();
            _itemMap.Clear();
        }

        /// <summary>
        /// Returns the id used, or 0 when itemVo is null. An inventoryId of 0 requests a new id
        /// from the counter; any other value is used as given.
        /// </summary>
        public int Add(ItemVo itemVo, int inventoryId)
        {
            if (itemVo == null)
            {
                Debug.LogWarning("You don't have item with this key. Check the keys.");
                return 0;
            }

            if (inventoryId == 0)
            {
                _uniqueId++;
                inventoryId = _uniqueId;
            }

            InventoryVo inventoryVo = new InventoryVo
            {
                Id = inventoryId,
                Item = itemVo,
                ItemKey = itemVo.MetaKey
            };

            playerModel.Player.Inventory.Add(inventoryVo);

            // A duplicate id makes _map.Add throw ArgumentException.
            _map.Add(inventoryVo.Id, inventoryVo);

            if (!_typeListMap.ContainsKey(itemVo.Type))
            {
                _typeListMap.Add(itemVo.Type, new List<InventoryVo>());
            }

            if (!_itemMap.ContainsKey(itemVo.MetaKey))
            {
                _itemMap.Add(itemVo.MetaKey, new List<InventoryVo>());
            }

            _itemMap[inventoryVo.Item.MetaKey].Add(inventoryVo);
            _typeListMap[inventoryVo.Item.Type].Add(inventoryVo);

            return inventoryVo.Id;
        }

        public InventoryVo GetById(int id)
        {
            return !_map.ContainsKey(id) ? null : _map[id];
        }

        /// <summary>
        /// Removes only the first entry for the key, used or not, from every index and from
        /// Player.Inventory. Does nothing for an unknown key or an empty list.
        /// </summary>
        public void RemoveByKey(string key)
        {
            if (GetByKey(key) == null || GetByKey(key).Count == 0)
            {
                return;
            }

            List<InventoryVo> list = GetByKey(key);

            InventoryVo inventoryVo = list[0];

            _map.Remove(inventoryVo.Id);

            // The same list object GetByKey returned, looked up again through the entry's own key.
            list = _itemMap[inventoryVo.ItemKey];
            list.Remove(inventoryVo);

            list = _typeListMap[inventoryVo.Item.Type];
            list.Remove(inventoryVo);

            playerModel.Player.Inventory.Remove(inventoryVo);
        }


        public List<InventoryVo> GetListByType(ItemType type)
        {
            // An unknown type yields a new empty list that is not stored, so adding to it changes
            // nothing in the model.
            return !_typeListMap.ContainsKey(type) ? new List<InventoryVo>() : _typeListMap[type];
        }


        public int GetUnlockLevelByKey(string key)
        {
            // The unlock level comes from the first entry's ItemVo, or 0 when no entry exists.
            List<InventoryVo> listVo = GetByKey(key);
            
            if (listVo == null || listVo.Count == 0)
            {
                return 0;
            }

            return listVo[0].Item.UnlockLevel;
        }

        /// <summary>
        /// Indexes every saved entry and then sets the counter to the highest saved id, even when
        /// the counter was higher. Example: saved ids 3 and 7 set the counter to 7, so the next Add
        /// with id 0 gets 8. An empty inventory sets it to 0, so the next id is 1.
        /// </summary>
        public void Load()
        {
            int maxId = 0;
            foreach (var item in playerModel.Player.Inventory)
            {
                // Item is not serialized, so it is attached from the item model on every load.
                ItemVo itemVo = itemModel.GetByKey(item.ItemKey);
                item.Item = itemVo;

                // Entries already indexed are skipped, so repeated loads do not add them twice.
                // Skipped ids still count toward maxId.
                if (maxId < item.Id)
                {
                    maxId = item.Id;
                }

                if (!_map.ContainsKey(item.Id))
                {
                    _map.Add(item.Id, item);

                    if (!_typeListMap.ContainsKey(itemVo.Type))
                    {
                        _typeListMap.Add(itemVo.Type, new List<InventoryVo>());
                    }

                    if (!_itemMap.ContainsKey(itemVo.MetaKey))
                    {
                        _itemMap.Add(itemVo.MetaKey, new List<InventoryVo>());
                    }

                    _itemMap[item.Item.MetaKey].Add(item);
                    _typeListMap[item.Item.Type].Add(item);
                }
            }

            _uniqueId = maxId;
        }

        //get one unused item of a Item Model Key
        public InventoryVo GetUnusedByKey(string key)
        {
            List<InventoryVo> list = GetByKey(key);
            if (list == null)
            {
                return null;
            }

            foreach (var item in list)
            {
                if (!item.IsUsed)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Null for a null or unknown key; otherwise the stored list, which can be empty after
        /// removals.
        /// </summary>
        public List<InventoryVo> GetByKey(string key)
        {
            if (key == null)
            {
                return null;
            }

            return !_itemMap.ContainsKey(key) ? null : _itemMap[key];
        }

        /// <summary>
        /// Distinct meta keys of the type's unused entries, in order of first appearance.
        /// </summary>
        public List<string> GetItemKeys(ItemType type)
        {
            List<InventoryVo> list = GetListByType(type);
            List<string> vos = new List<string>();

            foreach (var item in list)
            {
                if (item.IsUsed)
                {
                    continue;
                }

                if (!vos.Contains(item.ItemKey))
                {
                    vos.Add(item.ItemKey);
                }
            }

            return vos;
        }

        //get all inventory item count by key
        public int GetCountByKey(string key)
        {
            List<InventoryVo> list = GetByKey(key);

            if (list == null)
            {
                return 0;
            }

            // Counts used and unused entries alike.
            return list.Count;
        }

        //ItemVo of all unused inventory items
        public List<ItemVo> GetAllUnused()
        {
            List<InventoryVo> list = _map.Values.ToList();
            List<ItemVo> vos = new List<ItemVo>();
            // Each ItemVo is added once if any entry with its key is still unused.
            foreach (var item in list)
            {
                if (GetUnusedByKey(item.ItemKey) != null && !vos.Contains(item.Item))
                {
                    vos.Add(item.Item);
                }
            }

            return vos;
        }

        /// <summary>
        /// Same as the overload above, but limited to entries of one type.
        /// </summary>
        public List<ItemVo> GetAllUnused(ItemType type)
        {
            List<InventoryVo> list = GetListByType(type);
            List<ItemVo> vos = new List<ItemVo>();
            foreach (var item in list)
            {
                if (GetUnusedByKey(item.ItemKey) != null && !vos.Contains(item.Item))
                {
                    vos.Add(item.Item);
                }
            }

            return vos;
        }

        //get unused item count of a Item Model Key
        public int GetUnusedCountByKey(string key)
        {
            List<InventoryVo> list = GetByKey(key);

            if (list == null)
            {
                return 0;
            }

            List<InventoryVo> result = new List<InventoryVo>();
            // Counts only the entries whose IsUsed is false.
            foreach (var item in list)
            {
                if (!item.IsUsed && !result.Contains(item))
                {
                    result.Add(item);
                }
            }

            return result.Count;
        }
    }
}
