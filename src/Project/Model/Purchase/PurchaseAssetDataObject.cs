/*
 * Assets that pair a purchase MetaKey with its thumbnail sprite.
 * PurchaseModel.Load(PurchaseGroupVo) copies each thumbnail onto the purchase entry with the same
 * MetaKey.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Purchase
{
    [Serializable]
    public class PurchaseAssetDataObject : ScriptableObject
    {
        public List<PurchaseAssetDataVo> List;
    }

    [Serializable]
    public class PurchaseAssetDataVo
    {
        public string MetaKey;
        public Sprite Thumbnail;
    }
}
