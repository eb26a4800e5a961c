/*
 * Purchase contract over Unity IAP Product values. It offers Init and IsInitialized, Buy by
 * product id and RestorePurchases, and exposes the product List, GetPurchasedProduct and a
 * settable Error string.
 */
using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace Assets.Scripts.Service.Purchase
{
    public interface IPurchaseService
    {
        List<Product> List { get; }
        string Error { get; set; }
        Product GetPurchasedProduct ();

        void Buy ( string productId );
        void RestorePurchases ();

        bool IsInitialized ();
        void Init ();
    }
}
