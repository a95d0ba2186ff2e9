/*
 * Connects the Tenjin SDK on start and on each resume from pause, and reports completed in-app
 * purchases to it. OnProcessPurchase handles IAPManager.OnIAPComplete by unpacking the Unity IAP
 * receipt into a store receipt and signature. It then passes these, with the price and currency
 * code, to the SDK's transaction call through the Android path.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class TenjinManager : MonoBehaviour
{
    private const string tenjinKey = "YOUR_TENJIN_API_KEY";

    public static TenjinManager Instance;

    BaseTenjin baseTenjin;

    void Awake()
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

    void Start()
    {
        ConnectTenjin();
    }

    void OnEnable()
    {
        IAPManager.OnIAPComplete += OnProcessPurchase;
    }

    void OnDisable()
    {
        IAPManager.OnIAPComplete -= OnProcessPurchase;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus == false)
        {
            //SDK abstraction to init/start session - this is a good place to put this...
            ConnectTenjin();
        }
    }


    /// <summary>
    /// Fetches the SDK instance for the key, opts in, then connects. This must have run before any
    /// transaction call, since baseTenjin is null until then.
    /// </summary>
    void ConnectTenjin()
    {
        baseTenjin = Tenjin.getInstance(tenjinKey);

        baseTenjin.OptIn();

        baseTenjin.Connect();
    }

    /// <summary>
    /// On process purchase on android device
    /// </summary>
    void CompletedAndroidPurchase(string ProductId, string CurrencyCode, int Quantity, double UnitPrice, string Receipt, string Signature)
    {
        baseTenjin.Transaction(ProductId, CurrencyCode, Quantity, UnitPrice, null, Receipt, Signature);
    }

    /// <summary>
    /// On process purchase on Ios device
    /// </summary>
    void CompletedIosPurchase(string ProductId, string CurrencyCode, int Quantity, double UnitPrice, string TransactionId, string Receipt)
    {
        baseTenjin.Transaction(ProductId, CurrencyCode, Quantity, UnitPrice, TransactionId, Receipt, null);
    }

    void OnProcessPurchase(PurchaseEventArgs purchaseEventArgs)
    {
        Debug.Log("TenjinManager OnProcessPurchase");

        decimal price = purchaseEventArgs.purchasedProduct.metadata.localizedPrice;
        string priceCode = purchaseEventArgs.purchasedProduct.metadata.isoCurrencyCode;

        Debug.Log("PurchasePrice: " + price);

        // The Unity IAP receipt is JSON whose "Payload" field holds another JSON string with the
        // purchase data under "json" and its signature under "signature". If the outer receipt
        // does not decode, nothing is reported.
        var wrapper = (Dictionary<string, object>)MiniJson.JsonDecode(purchaseEventArgs.purchasedProduct.receipt);
        if (null == wrapper)
        {
            return;
        }
        var payloadString = (string)wrapper["Payload"]; // For Android

        string ProductId = purchaseEventArgs.purchasedProduct.definition.id;
        // The decimal localized price becomes the double unit price the SDK takes, so 0.99m
        // becomes 0.99. Quantity is always reported as 1.
        double convert = (double)price;
        Debug.Log("Cast Price: " + convert);

        var payload = (Dictionary<string, object>)MiniJson.JsonDecode(payloadString);
        string Receipt = (string)payload["json"];
        string Signature = (string)payload["signature"];

        CompletedAndroidPurchase(ProductId, priceCode, 1, convert, Receipt, Signature);
    }
}
