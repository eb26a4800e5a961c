/*
 * Fills the purchase model with a fixed set of five coin products, as if a store had returned
 * them, and then adds every in-app entry from the purchase data. Each fixed product is matched by
 * id against the data map that purchaseModel.Load fills. Title, price string and price come from
 * the hard-coded metadata, while type, reward and thumbnail come from the data entry. Afterwards,
 * every entry of type Iapp in purchaseModel.List is added too, with all its fields taken from the
 * data.
 */
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Service.Purchase;
using strange.extensions.command.impl;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.Scripts.Project.Controller.Init
{
    /// <summary>
    /// Pairs a Unity IAP product definition with its store metadata, the two parts a store Product
    /// exposes as definition and metadata.
    /// </summary>
    public class FakeProduct
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
    }

    public class LoadFakeStoreDataCommand : EventCommand
    {
        [Inject] public IPurchaseModel purchaseModel { get; set; }

        [Inject] public IPurchaseService purchaseService { get; set; }

        public override void Execute()
        {
            // Must run first, because every lookup below reads the data map that it fills.
            purchaseModel.Load();

            var fakeProduct = new List<FakeProduct>
            {
                new FakeProduct
                {
                    definition = new ProductDefinition("pcoin1", ProductType.Consumable),
                    metadata = new ProductMetadata("3.49 YTL", "Pocketful of Coin", "Get 20000 coin for your team", "YTL", 3.49000000953674m)
                },
                new FakeProduct
                {
                    definition = new ProductDefinition("pcoin2", ProductType.Consumable),
                    metadata = new ProductMetadata("6.99 YTL", "Bag of Coin", "Get 500000 coin for your team", "YTL", 6.98999977111816m)
                },
                new FakeProduct
                {
                    definition = new ProductDefinition("pcoin3", ProductType.Consumable),
                    metadata = new ProductMetadata("9.99 YTL", "Pile of Coin", "Get 1000000 coin for your team", "YTL", 9.98999977111816m)
                },
                new FakeProduct
                {
                    definition = new ProductDefinition("pcoin4", ProductType.Consumable),
                    metadata = new ProductMetadata("17.99 YTL", "Sack of Coin", "Get 2000000 coin for your team", "YTL", 17.9899997711182m)
                },
                new FakeProduct
                {
                    definition = new ProductDefinition("pcoin5", ProductType.Consumable),
                    metadata = new ProductMetadata("79.99 YTL", "Chest of Coin", "Get 10000000 coin for your team", "YTL", 79.9899978637695m)
                }
            };

            foreach (FakeProduct item in fakeProduct)
            {
                // The first product with no data entry logs an error and ends the command.
                // Products before it stay added, the rest are not added, and the Iapp pass below
                // is skipped.
                if (this.purchaseModel.GetByIdFromDataMap(item.definition.id) == null)
                {
                    Debug.LogError("You also have to add all product to PurchaseData file in resources");
                    return;
                }

                PurchaseDataVo dataVo = this.purchaseModel.GetByIdFromDataMap(item.definition.id);

                // The price is narrowed from decimal to float; for example, 3.49000000953674m
                // becomes 3.49f.
                this.purchaseModel.Add(new PurchaseVo()
                {
                    Id = item.definition.id,
                    MetaKey = item.definition.id,
                    Type = purchaseModel.GetByIdFromDataMap(item.definition.id).Type,
                    Name = item.metadata.localizedTitle,
                    LocalizedCurrency = item.metadata.localizedPriceString,
                    Price = (float)item.metadata.localizedPrice,
                    Reward = dataVo.Reward,
                    Thumbnail = dataVo.Thumbnail
                });
            }

            // Entries from purchaseModel.List are read as PurchaseDataVo. Those of type Iapp are
            // added with MetaKey as both Id and MetaKey, and with no LocalizedCurrency set.
            foreach (PurchaseDataVo item in this.purchaseModel.List)
            {
                if(item.Type == PurchaseType.Iapp)
                {
                    this.purchaseModel.Add(new PurchaseVo()
                    {
                        Id = item.MetaKey,
                        MetaKey = item.MetaKey,
                        Type = item.Type,
                        Name = item.Name,
                        Price = item.Price,
                        Reward = item.Reward,
                        Thumbnail = item.Thumbnail
                    });
                }
            }
        }
    }
}
