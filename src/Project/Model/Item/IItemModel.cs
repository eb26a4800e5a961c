/*
 * Declares the item catalogue, loaded either with defaults or from an ItemGroupVo. It looks items
 * up by key or type, lists the items unlocked at a given level, picks a random weapon key, and
 * supports add, remove and reset.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Enums;

namespace Assets.Scripts.Project.Model.Item
{
    public interface IItemModel
    {
        List<ItemVo> GetListByType(ItemType type);
        List<ItemVo> List { get; }
        void Remove(string key);
        void Add(ItemVo itemVo);
        List<ItemVo> GetUnlockedItem(int level);
        ItemVo GetByKey(string key);
        string GetRandomWeaponKey();
        void Load();
        void Load(ItemGroupVo itemGroupVo);
        void Reset();
    }
}
