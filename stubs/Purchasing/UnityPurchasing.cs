// Stand-in for Unity IAP (UnityEngine.Purchasing, 4.x API): a billing stand-in; products are listed with prices,
// nothing is owned at first, and a purchase fails as unpaid unless a test's own call marked it paid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { PurchasingUnavailable }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public class ProductDefinition { public string id { get; internal set; } }
    public class ProductMetadata { public string localizedPriceString { get; internal set; } }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        internal ProductType type;
        /// <summary>
        /// Always true here; Unity IAP sets it from the store's product listing.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public bool hasReceipt { get { return StandInStore.owned.Contains(definition.id); } }
    }

    public class ProductCollection
    {
        public Product[] all { get; internal set; }
        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            // Prices are fixed by product type here, not filled from a store listing as in Unity
            // IAP.
            string price = type == ProductType.Consumable ? "€ 0,99" : "€ 2,99";
            products.Add(new Product { type = type, definition = new ProductDefinition { id = id }, metadata = new ProductMetadata { localizedPriceString = price } });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            internal IStoreListener listener;
            public ProductCollection products { get; internal set; }

            /// <summary>
            /// The listener is called before this returns; Unity IAP reports the result later, once
            /// the store answers.
            /// </summary>
            public void InitiatePurchase(Product product)
            {
                if (StandInStore.nextPurchasePaid)
                {
                    StandInStore.nextPurchasePaid = false;
                    if (product.type == ProductType.NonConsumable) StandInStore.owned.Add(product.definition.id);
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                }
                else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
            /// <summary>
            /// Reports success at once and restores nothing.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback) { callback(true); }
        }

        /// <summary>
        /// Calls back before returning, whereas Unity IAP initialises asynchronously and calls the
        /// listener later.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (StandInStore.Unavailable) { listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable); return; }
            var store = new Store { listener = listener, products = new ProductCollection { all = builder.products.ToArray() } };
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>Stand-in control for tests: the next purchase is paid (no game code or host command calls it);
    /// a paid non-consumable stays owned (hasReceipt) until EngineHost.Reset; while Unavailable, initialising fails.</summary>
    public static class StandInStore
    {
        public static bool Unavailable;
        internal static bool nextPurchasePaid;
        internal static readonly HashSet<string> owned = new HashSet<string>();

        static StandInStore() { EngineHost.OnReset += () => { nextPurchasePaid = Unavailable = false; owned.Clear(); }; }

        public static void MarkNextPurchasePaid() { nextPurchasePaid = true; }
    }
}
