using System.Collections.Generic;
using Assets.Scripts.Project.Model.Purchase;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.Scripts.Service.Purchase
{
    /// <summary>
    /// Unity IAP over the store. Init registers every product of the purchase model as a
    /// consumable and dispatches PurchaseEvent.DataReady when the store answers. A bought product
    /// goes out with PurchaseEvent.Completed, a refused one with PurchaseEvent.Failed; both carry
    /// the Product, and Error holds the store's reason.
    /// </summary>
    public class PurchaseService : IPurchaseService, IStoreListener
    {
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        [Inject]
        public IPurchaseModel purchaseModel { get; set; }

        private IStoreController _controller;
        private Product _purchasedProduct;
        private bool _initializing;

        public List<Product> List
        {
            get { return _controller == null ? new List<Product>() : new List<Product>(_controller.products.all); }
        }

        public string Error { get; set; }

        public Product GetPurchasedProduct ()
        {
            return _purchasedProduct;
        }

        public bool IsInitialized ()
        {
            return _controller != null;
        }

        /// <summary>
        /// A second call after the store is up only reports the products again.
        /// </summary>
        public void Init ()
        {
            if (IsInitialized())
            {
                dispatcher.Dispatch(PurchaseEvent.DataReady);
                return;
            }

            if (_initializing || purchaseModel.List == null) return;
            _initializing = true;

            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (var dataVo in purchaseModel.List)
            {
                builder.AddProduct(dataVo.MetaKey, ProductType.Consumable);
            }

            UnityPurchasing.Initialize(this, builder);
        }

        public void Buy ( string productId )
        {
            Error = null;
            var product = IsInitialized() ? _controller.products.WithID(productId) : null;
            if (product == null || !product.availableToPurchase)
            {
                Error = IsInitialized() ? "ProductUnavailable" : "NotInitialized";
                Debug.LogWarning("Purchase of " + productId + " failed: " + Error);
                dispatcher.Dispatch(PurchaseEvent.Failed, product);
                return;
            }

            _controller.InitiatePurchase(product);
        }

        /// <summary>
        /// Google Play hands owned products back through ProcessPurchase when the store
        /// initializes, so there is nothing to ask for here.
        /// </summary>
        public void RestorePurchases ()
        {
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            _initializing = false;
            _controller = controller;
            dispatcher.Dispatch(PurchaseEvent.DataReady);
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            _initializing = false;
            Error = error.ToString();
            Debug.LogWarning("Store initialization failed: " + Error);
        }

        /// <summary>
        /// The purchase is confirmed to the store at once; the server checks the receipt.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            _purchasedProduct = args.purchasedProduct;
            dispatcher.Dispatch(PurchaseEvent.Completed, _purchasedProduct);
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            Error = failureReason.ToString();
            Debug.LogWarning("Purchase of " + product.definition.id + " failed: " + Error);
            dispatcher.Dispatch(PurchaseEvent.Failed, product);
        }
    }
}
