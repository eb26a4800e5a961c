/*
 * A serializable store product with a float price and localized currency text. PurchaseModel.Add
 * indexes it by Id and groups it by Type.
 */
using System;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Vo;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Purchase
{
    [Serializable]
    public class PurchaseVo
    {
        public string Id;
        public string MetaKey;
        public string Name;

        public float Price;
        public string LocalizedCurrency;

        public PurchaseType Type;

        public CurrencyVo Reward;
        public Sprite Thumbnail;
    }
}
