// Stand-in for Unity IAP (UnityEngine.Purchasing), the in-app store. It has no price list of its own:
// a product's price string is what the host listed for its id, and empty otherwise. Every purchase
// is answered unpaid (OnPurchaseFailed) unless a test's own call has set paysPurchases.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { NoProductsAvailable }

    public interface IExtensionProvider { }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> ids = new List<string>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type) { ids.Add(id); return this; }
    }

    public class ProductDefinition { public string id; }
    public class ProductMetadata { public string localizedPriceString; }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
    }

    public class ProductCollection
    {
        internal List<Product> all = new List<Product>();

        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public static class UnityPurchasing
    {
        /// <summary>The store's listing, price string by product id, as the host gives it.</summary>
        public static readonly Dictionary<string, string> listing = new Dictionary<string, string>();

        /// <summary>Only a test's own call sets it; then purchases are paid.</summary>
        public static bool paysPurchases;

        internal static void Reset() { listing.Clear(); paysPurchases = false; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { listener = listener };
            foreach (string id in builder.ids)
                store.products.all.Add(new Product
                {
                    definition = new ProductDefinition { id = id },
                    metadata = new ProductMetadata { localizedPriceString = listing.TryGetValue(id, out string price) ? price : "" }
                });
            listener.OnInitialized(store, null);
        }

        class Store : IStoreController
        {
            public IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();

            public void InitiatePurchase(string productId)
            {
                Product product = products.WithID(productId);
                if (paysPurchases) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
