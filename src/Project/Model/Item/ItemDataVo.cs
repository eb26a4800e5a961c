/*
 * A ScriptableObject asset holding the item list, plus a serializable wrapper that groups item
 * entries in a list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Item
{
    [Serializable]
    public class ItemDataObject : ScriptableObject
    {
        public List<ItemVo> List;
    }

    [Serializable]
    public class ItemGroupVo
    {
        public List<ItemVo> ItemList;
    }
}
