/*
 * Serializable wrapper holding a PurchaseVo array under the field name products.
 */
using System;
using Assets.Scripts.Project.Model.Purchase;

namespace Assets.Scripts.Project.Model.Response
{
    [Serializable]
    public class PurchaseListVo
    {
        public PurchaseVo[] products;
    }
}
