/*
 * Serializable holder of the catalogue list passed to PurchaseModel.Load(PurchaseGroupVo).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Purchase
{
    [Serializable]
    public class PurchaseGroupVo
    {
        public List<PurchaseDataVo> PurchaseList;
    }
}
