/*
 * Declares the shop's PurchaseVo entries, filtered by CurrencyType, loaded from a PurchaseGroupVo
 * and looked up by string id.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Purchase;

namespace Assets.Scripts.Project.Model.Shop
{
    public interface IShopModel
    {
        List<PurchaseVo> GetListByType(CurrencyType type);
        void Add(PurchaseVo purchaseVo);
        void Reset();
        void Load(PurchaseGroupVo groupVo);
        PurchaseVo GetById(string id);
    }
}
