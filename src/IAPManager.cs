/*
 * Sells consumable in-app products through Unity IAP and turns validated purchases into rewards.
 * Start begins store initialization once, registering every id in the serialized productsName
 * array. The store later calls OnInitialized, which fills the two static references that
 * IsInitialized, the buy path and the price lookups depend on. BuyConsumable starts an
 * asynchronous purchase, and its result arrives in ProcessPurchase or OnPurchaseFailed.
 * ProcessPurchase validates the receipt, matches the product id against fixed positions in
 * productsName, updates PlayerData and raises the static events that other code listens to.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// These references are static, so the store connection outlives this component. They stay null
    /// until OnInitialized sets them; OnInitialized is the only place that assigns them.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    [SerializeField]
    private string[] productsName;
    /// <summary>
    /// The first instance to wake claims this field in Awake.
    /// </summary>
    public static IAPManager Instance;

    //Events success IAP
    public static event Action<int> OnPurchaseComplete = (a) => { };
    /// <summary>
    /// Each event starts with an empty handler, so raising it with no subscribers does not throw.
    /// OnIAPSuccesful carries the product id, the localized price as a float and the ISO currency
    /// code.
    /// </summary>
    public static event Action<string, float, string> OnIAPSuccesful = (a, b, c) => { };
    public static event Action<PurchaseEventArgs> OnIAPComplete = (a) => { };
    public static event Action OnPurchaseFail = () => { };



    /// <summary>
    /// Only the first instance keeps Instance. Any later copy destroys its own GameObject.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(this);
    }

    private void Start()
    {

        // Initialization is skipped when the static controller already exists, for example when it
        // was set by an earlier instance.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        Debug.Log("InitializePurchasing");
        // Every id is registered as Consumable, so it can be bought repeatedly and each completed
        // purchase is granted again. ProcessPurchase reads indices 0 to 7 of this array, so the
        // position of an id decides which reward it gives.
        foreach (string productName in productsName)
        {
            builder.AddProduct(productName, UnityEngine.Purchasing.ProductType.Consumable);
        }

        // Initialization is asynchronous. The store answers through OnInitialized or
        // OnInitializeFailed on this object.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {

        // Both references are assigned together in OnInitialized, so checking both means
        // initialization finished.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyConsumable(string productName)
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(productName);
    }

    internal string GetProductPrice(string productName)
    {
        // Before the store is initialized, this returns the localized "Global_Buy" text, so a
        // caller can show a label instead of a price.
        if (m_StoreController != null)
            return m_StoreController.products.WithID(productName).metadata.localizedPriceString;
        else
            return Localization.GetString(PlayerData.gameLanguage, "Global_Buy");
    }

    private ProductMetadata GetProductMetadata(string productName)
    {
        // It returns null before initialization. ProcessPurchase treats null metadata as a reason
        // to grant nothing.
        if (m_StoreController != null)
            return m_StoreController.products.WithID(productName).metadata;
        else
            return null;
    }

    private void BuyProductID(string productId)
    {
        // If purchasing system is initialized, try purchasing the correct product id
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            UnityEngine.Purchasing.Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

    }


    /// <summary>
    /// The store calls this once setup succeeds. After it runs, IsInitialized returns true and
    /// purchases can start.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// The store calls this for each purchase it delivers. The receipt must validate before any
    /// branch runs, and at most one branch matches the product id.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        int productPrice = 0;
        ProductMetadata productMetaData = null;

        bool validPurcharse = true;

        // The validator is built from the Google Play and Apple key data and the app identifier.
        // Validate throws IAPSecurityException when the receipt fails the check, and that
        // exception is caught below.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
        try
        {
            var result = validator.Validate(args.purchasedProduct.receipt);
            Debug.Log("Receipt is valid. Contents:");
            foreach (IPurchaseReceipt productReceipt in result)
            {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
            }
        }
        catch (IAPSecurityException)
        {
            Debug.Log("Invalid receipt, not unlocking content");
            validPurcharse = false;
        }

        // When the receipt was invalid, no reward or event is produced. Execution falls straight
        // through to the return.
        if (validPurcharse)
        {
            // Ids are compared by exact, case-sensitive match against fixed indices. For example,
            // buying productsName[2] sets productPrice to 650, and that value is later added to
            // totalRollers.
            if (String.Equals(args.purchasedProduct.definition.id, productsName[0], StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                productPrice = 50;
                productMetaData = GetProductMetadata(productsName[0]);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, productsName[1], StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                productPrice = 300;
                productMetaData = GetProductMetadata(productsName[1]);

                // purcharserType only advances along one path. A 0 becomes 2 here, and a 2 becomes
                // 1 in the productsName[2] branch; any other value is left unchanged.
                if (PlayerData.purcharserType == 0)
                {
                    PlayerData.purcharserType = 2;
                    Debug.Log("Purcharser Type 2");
                }
            }
            else if (String.Equals(args.purchasedProduct.definition.id, productsName[2], StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                productPrice = 650;
                productMetaData = GetProductMetadata(productsName[2]);

                if (PlayerData.purcharserType == 2)
                {
                    PlayerData.purcharserType = 1;
                    Debug.Log("Purcharser Type 1");
                }
            }
            else if (String.Equals(args.purchasedProduct.definition.id, productsName[3], StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                productPrice = 1700;
                productMetaData = GetProductMetadata(productsName[3]);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, productsName[4], StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                productPrice = 3500;
                productMetaData = GetProductMetadata(productsName[4]);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, productsName[5], StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                productPrice = 7200;
                productMetaData = GetProductMetadata(productsName[5]);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, productsName[6], StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                productPrice = 200;
                // This product also adds 3 to both addTime and addClients, on top of its
                // productPrice.
                PlayerData.addTime += 3;
                PlayerData.addClients += 3;
                productMetaData = GetProductMetadata(productsName[6]);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, productsName[7], StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                productPrice = 70;
                // This product adds one to each of addTime, addClients, multiplieCost and
                // instantCook.
                PlayerData.addTime++;
                PlayerData.addClients++;
                PlayerData.multiplieCost++;
                PlayerData.instantCook++;
                productMetaData = GetProductMetadata(productsName[7]);
            }
            else
            {
                // An unrecognized id raises OnPurchaseFail and leaves productMetaData null. The
                // reward block below is therefore skipped.
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
                OnPurchaseFail();
            }

            // Metadata is non-null only when an id matched and the store was initialized. Only
            // then is productPrice added to totalRollers and the three success events raised, in
            // this order.
            if (productMetaData != null)
            {
                PlayerData.totalRollers += productPrice;

                OnPurchaseComplete(productPrice);
                OnIAPSuccesful(args.purchasedProduct.definition.id, (float)(float)productMetaData.localizedPrice, productMetaData.isoCurrencyCode);
                OnIAPComplete(args);
            }
        }

        // Returning Complete tells Unity IAP the transaction is finished, so the consumable is not
        // delivered again.
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(UnityEngine.Purchasing.Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));

        // Listeners of OnPurchaseFail hear about store-side failures here, as well as about
        // unrecognized ids in ProcessPurchase.
        OnPurchaseFail();
    }
}
