/*
 * A ScriptableObject asset holding a list of purchase data entries, the same shape as
 * PurchaseDataObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Purchase
{
    [Serializable]
    public class BulletDataObject : ScriptableObject
    {
        public List<PurchaseDataVo> List;
    }
}
