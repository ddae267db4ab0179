// Stand-in for Unity's purchasing plugin (UnityEngine.Purchasing), with Unity IAP's names for what
// PurchaseManager calls. There is no store: every purchase fails as unpaid, unless a test's own call sets
// StandInStore.pays.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public class ProductDefinition
    {
        public string id;
        public ProductType type;
    }

    public class Product
    {
        public ProductDefinition definition;
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Product product = new Product();
            product.definition = new ProductDefinition();
            product.definition.id = id;
            product.definition.type = type;
            products.Add(product);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandInStore store = new StandInStore();
            store.listener = listener;
            store.products = builder.products;
            // This stub calls OnInitialized at once, inside Initialize, while Unity IAP reports
            // initialization later and asynchronously, once the store has answered.
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>The store of this stand-in: it answers every purchase unpaid unless a test sets pays.</summary>
    public class StandInStore : IStoreController, IExtensionProvider
    {
        public static bool pays;
        internal IStoreListener listener;
        internal List<Product> products;

        public void InitiatePurchase(string productId)
        {
            // An id missing from the builder's list gets no callback at all here; Unity IAP
            // answers it through OnPurchaseFailed with ProductUnavailable.
            foreach (Product product in products)
            {
                if (product.definition.id != productId)
                    continue;
                if (!pays)
                {
                    Console.WriteLine("store: " + productId + " not paid");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                Console.WriteLine("store: " + productId + " paid");
                PurchaseEventArgs args = new PurchaseEventArgs();
                args.purchasedProduct = product;
                listener.ProcessPurchase(args);
                return;
            }
        }
    }
}
