// Stand-in for the UnityEngine.Purchasing package (Unity IAP, the store's billing): no store is
// reached. UnityPurchasing.Initialize hands the listener, at once, a store controller holding the
// products added to the builder, each priced 0.99 USD. InitiatePurchase answers on the next frame
// (at once when the listener is not an active MonoBehaviour): unpaid, through the listener's
// OnPurchaseFailed with UserCancelled, unless a test has set UnityPurchasing.TestPaysPurchases; then
// the listener's ProcessPurchase gets the product with a JSON receipt. The receipt carries no
// signature, and the receipt check (CrossPlatformValidator), which holds no store key, refuses it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable
    }

    public enum PurchaseFailureReason
    {
        ProductUnavailable,
        UserCancelled
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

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

    public interface IExtensionProvider
    {
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        internal ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }
        public decimal localizedPrice { get; private set; }
        public string isoCurrencyCode { get; private set; }

        internal ProductMetadata(string localizedPriceString, decimal localizedPrice, string isoCurrencyCode)
        {
            this.localizedPriceString = localizedPriceString;
            this.localizedPrice = localizedPrice;
            this.isoCurrencyCode = isoCurrencyCode;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        /// <summary>Null until the product has been paid for.</summary>
        public string receipt { get; internal set; }

        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
            availableToPurchase = true;
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> products;

        internal ProductCollection(List<Product> products)
        {
            this.products = products;
        }

        public Product[] all
        {
            get { return products.ToArray(); }
        }

        /// <summary>The product with this id, or null.</summary>
        public Product WithID(string id)
        {
            return products.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (definitions.Find(d => d.id == id) == null)
            {
                definitions.Add(new ProductDefinition(id, id, type));
            }
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Test switch: while true, InitiatePurchase is paid and reaches the listener's ProcessPurchase
        /// with a receipt; while false (the default) it fails as cancelled. Only tests set it.
        /// </summary>
        public static bool TestPaysPurchases;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (listener == null)
            {
                throw new ArgumentNullException(nameof(listener));
            }
            if (builder == null || builder.definitions.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }

            var products = new List<Product>();
            foreach (ProductDefinition definition in builder.definitions)
            {
                products.Add(new Product(definition, new ProductMetadata("$0.99", 0.99m, "USD")));
            }
            listener.OnInitialized(new StoreController(listener, new ProductCollection(products)), new ExtensionProvider());
        }
    }

    internal sealed class ExtensionProvider : IExtensionProvider
    {
    }

    internal sealed class StoreController : IStoreController
    {
        private readonly IStoreListener listener;

        public ProductCollection products { get; private set; }

        internal StoreController(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(Product product)
        {
            bool known = product != null && products.WithID(product.definition.id) == product;
            if (!known || !product.availableToPurchase)
            {
                Answer(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable));
            }
            else if (!UnityPurchasing.TestPaysPurchases)
            {
                Answer(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled));
            }
            else
            {
                Answer(() =>
                {
                    product.receipt = MakeReceipt(product);
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                });
            }
        }

        // A store answers later, not inside the call: the game sets its "waiting" state right after
        // asking. A listener that is an active MonoBehaviour gets the answer on the next frame.
        private void Answer(Action answer)
        {
            var behaviour = listener as MonoBehaviour;
            if (behaviour != null && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.StartCoroutine(AnswerNextFrame(answer));
            }
            else
            {
                answer();
            }
        }

        private static IEnumerator AnswerNextFrame(Action answer)
        {
            yield return null;
            answer();
        }

        // A Google Play style receipt: Store, TransactionID and Payload, where Payload holds the
        // purchase data ("json") and its "signature", which is left empty: nothing signs it.
        private static string MakeReceipt(Product product)
        {
            var options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            string transactionId = "GPA.stand-in." + Guid.NewGuid().ToString("N");
            var purchase = new Dictionary<string, object>
            {
                { "orderId", transactionId },
                { "packageName", Application.identifier ?? "" },
                { "productId", product.definition.storeSpecificId },
                { "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
                { "purchaseState", 0 },
                { "purchaseToken", Guid.NewGuid().ToString("N") }
            };
            var payload = new Dictionary<string, object>
            {
                { "json", JsonSerializer.Serialize(purchase, options) },
                { "signature", "" }
            };
            var receipt = new Dictionary<string, object>
            {
                { "Store", "GooglePlay" },
                { "TransactionID", transactionId },
                { "Payload", JsonSerializer.Serialize(payload, options) }
            };
            return JsonSerializer.Serialize(receipt, options);
        }
    }
}
