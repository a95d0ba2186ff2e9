// Stand-in for the Tenjin SDK (install and purchase attribution): nothing is sent. Tenjin.getInstance
// gives one BaseTenjin per API key, which records its opt-in, its Connect calls and its
// transactions for reading back.
using System.Collections.Generic;

public static class Tenjin
{
    private static readonly Dictionary<string, BaseTenjin> instances = new Dictionary<string, BaseTenjin>();

    /// <summary>The instances made so far, by API key.</summary>
    public static IReadOnlyDictionary<string, BaseTenjin> Instances
    {
        get { return instances; }
    }

    public static BaseTenjin getInstance(string apiKey)
    {
        string key = apiKey ?? "";
        BaseTenjin instance;
        if (!instances.TryGetValue(key, out instance))
        {
            instance = new BaseTenjin();
            instances[key] = instance;
        }
        return instance;
    }
}

/// <summary>One BaseTenjin.Transaction call.</summary>
public class TenjinTransaction
{
    public string ProductId { get; private set; }
    public string CurrencyCode { get; private set; }
    public int Quantity { get; private set; }
    public double UnitPrice { get; private set; }
    public string TransactionId { get; private set; }
    public string Receipt { get; private set; }
    public string Signature { get; private set; }

    internal TenjinTransaction(string productId, string currencyCode, int quantity, double unitPrice, string transactionId, string receipt, string signature)
    {
        ProductId = productId;
        CurrencyCode = currencyCode;
        Quantity = quantity;
        UnitPrice = unitPrice;
        TransactionId = transactionId;
        Receipt = receipt;
        Signature = signature;
    }
}

public class BaseTenjin
{
    private readonly List<TenjinTransaction> transactions = new List<TenjinTransaction>();

    public bool OptedIn { get; private set; }
    /// <summary>Number of Connect calls.</summary>
    public int ConnectCount { get; private set; }

    /// <summary>Every Transaction call, in order.</summary>
    public IReadOnlyList<TenjinTransaction> Transactions
    {
        get { return transactions; }
    }

    internal BaseTenjin()
    {
    }

    public void OptIn()
    {
        OptedIn = true;
    }

    public void Connect()
    {
        ConnectCount++;
    }

    public void Transaction(string productId, string currencyCode, int quantity, double unitPrice, string transactionId, string receipt, string signature)
    {
        transactions.Add(new TenjinTransaction(productId, currencyCode, quantity, unitPrice, transactionId, receipt, signature));
    }
}
