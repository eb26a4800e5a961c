/*
 * Turns the products known to the purchase service into PurchaseVo entries in the purchase model.
 * Store metadata supplies the title and prices, and the purchase data read by purchaseModel.Load
 * supplies reward, thumbnail and type.
 */
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Service.Purchase;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.Scripts.Project.Controller.Init
{
    public class LoadStoreDataCommand : EventCommand
    {
        [Inject] public IPurchaseModel purchaseModel { get; set; }

        [Inject] public IPurchaseService purchaseService { get; set; }

        public override void Execute()
        {
            purchaseModel.Load();
            foreach (Product product in this.purchaseService.List)
            {
                // A product with no data entry logs its id and ends the command. Products handled
                // before it stay added, and the rest are skipped.
                if (this.purchaseModel.GetByIdFromDataMap(product.definition.id) == null)
                {
                    Debug.LogError("You also have to add all product to PurchaseData file in resources " + product.definition.id);
                    return;
                }

                PurchaseDataVo dataVo = this.purchaseModel.GetByIdFromDataMap(product.definition.id);

                // localizedPrice is a decimal and is narrowed to float here, as in the fake store
                // command.
                this.purchaseModel.Add(new PurchaseVo()
                {
                    Id = product.definition.id,
                    MetaKey = product.definition.id,
                    Type = purchaseModel.GetByIdFromDataMap(product.definition.id).Type,
                    Name = product.metadata.localizedTitle,
                    LocalizedCurrency = product.metadata.localizedPriceString,
                    Price = (float)product.metadata.localizedPrice,
                    Reward = dataVo.Reward,
                    Thumbnail = dataVo.Thumbnail
                });
            }
        }
    }
}
