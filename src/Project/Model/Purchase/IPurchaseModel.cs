/*
 * Declares the purchase catalogue, loaded either with defaults or from a PurchaseGroupVo. List
 * holds PurchaseDataVo entries, the typed lookups and GetById return PurchaseVo, and
 * GetByIdFromDataMap returns the data form.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Enums;

namespace Assets.Scripts.Project.Model.Purchase
{
    public interface IPurchaseModel
    {
        List<PurchaseDataVo> List { get; }
        List<PurchaseVo> GetListByType(PurchaseType type);
        void Add(PurchaseVo purchaseVo);
        PurchaseVo GetById(string id);
        PurchaseDataVo GetByIdFromDataMap(string id);
        void Reset();
        void Load();
        void Load(PurchaseGroupVo groupVo);
    }
}
