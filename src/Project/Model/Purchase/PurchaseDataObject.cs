/*
 * A ScriptableObject asset loaded from Resources as "PurchaseData" by PurchaseModel.Load().
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Purchase
{
    [Serializable]
    public class PurchaseDataObject : ScriptableObject
    {
        public List<PurchaseDataVo> List;
    }
}
