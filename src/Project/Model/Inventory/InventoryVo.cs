using System;
using Assets.Scripts.Project.Model.Item;

namespace Assets.Scripts.Project.Model.Inventory
{
    /// <summary>
    /// Saved record for one owned item. Item is not serialized and is linked again from ItemKey on
    /// Load.
    /// </summary>
    [Serializable]
    public class InventoryVo
    {
        public int Id;
        public string ItemKey; //meta key
        public bool IsUsed;
        [NonSerialized] public ItemVo Item; //This is a ItemVo, not an InventoryVo
    }
}
