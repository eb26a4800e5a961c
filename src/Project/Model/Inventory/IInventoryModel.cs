/*
 * Declares the items the player owns, each an InventoryVo with an integer id. Add takes an ItemVo
 * together with an inventory id, and queries work by type, id or key, with separate calls that
 * cover only unused entries.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Item;

namespace Assets.Scripts.Project.Model.Inventory
{
    public interface IInventoryModel
    {
        List<InventoryVo> GetListByType(ItemType type);
        int Add(ItemVo itemVo, int inventoryId);
        void Reset();
        void Load();
        InventoryVo GetById(int id);
        /// <summary>
        /// GetByKey returns a list, so one key can match several entries, while GetUnusedByKey
        /// returns a single InventoryVo.
        /// </summary>
        List<InventoryVo> GetByKey(string key);
        List<ItemVo> GetAllUnused();
        List<ItemVo> GetAllUnused(ItemType type);
        InventoryVo GetUnusedByKey(string key);
        List<string> GetItemKeys(ItemType type);
        void RemoveByKey(string key);
        int GetCountByKey(string key);
        int GetUnusedCountByKey(string key);
    }
}
