/*
 * Serializable wrapper holding an ItemVo array under the field name groupList.
 */
using System;
using Assets.Scripts.Project.Model.Item;

namespace Assets.Scripts.Project.Model.Response
{
    [Serializable]
    public class ItemListVo
    {
        public ItemVo[] groupList;
    }
}
