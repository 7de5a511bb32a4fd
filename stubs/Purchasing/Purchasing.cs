// Stand-in for Unity IAP, the store's billing service: it knows the products the game adds and
// declines every payment unless a test sets StoreStandIn.paid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    // Only a test's own code may set paid; no environment variable or other setting does.
    public static class StoreStandIn
    {
        public static bool paid;
    }

    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined,
        Unknown
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController _controller, IExtensionProvider _extensions);
        void OnInitializeFailed(InitializationFailureReason _error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs _args);
        void OnPurchaseFailed(Product _product, PurchaseFailureReason _reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product _product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> _callback);
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(IPurchasingModule _module) => new ConfigurationBuilder();

        /// <summary>
        /// The product type is dropped here, so consumable, non-consumable and subscription
        /// products all behave alike, whereas Unity IAP keeps the type in each product's
        /// definition.
        /// </summary>
        public void AddProduct(string _id, ProductType _type)
        {
            products.all.Add(new Product { definition = new ProductDefinition { id = _id } });
        }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId => id;
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        /// <summary>
        /// Always true in this stub, while in Unity IAP it is true only for products the store
        /// actually returned.
        /// </summary>
        public bool availableToPurchase { get; } = true;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string _id) => all.Find(p => p.definition.id == _id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public static class UnityPurchasing
    {
        // Answers OnInitialized before it returns.
        public static void Initialize(IStoreListener _listener, ConfigurationBuilder _builder)
        {
            Console.WriteLine("[store] initialized with " + string.Join(", ", _builder.products.all.Select(p => p.definition.id)));
            Store store = new Store { listener = _listener, products = _builder.products };
            _listener.OnInitialized(store, store);
        }
    }

    // The controller and every extension. There is nothing to restore.
    class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        internal IStoreListener listener;

        public ProductCollection products { get; internal set; }

        public void InitiatePurchase(Product _product)
        {
            Console.WriteLine("[store] purchase of " + _product.definition.id + (StoreStandIn.paid ? " paid" : " declined"));
            if (StoreStandIn.paid)
            {
                // The listener's answer is ignored, so returning Pending leaves nothing waiting
                // for confirmation as it would in Unity IAP.
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = _product });
            }
            else
            {
                listener.OnPurchaseFailed(_product, PurchaseFailureReason.PaymentDeclined);
            }
        }

        public T GetExtension<T>() where T : IStoreExtension => this is T extension ? extension : default(T);

        public void RestoreTransactions(Action<bool> _callback) => _callback(true);
    }
}
