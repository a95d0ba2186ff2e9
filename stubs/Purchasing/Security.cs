// Stand-in for the UnityEngine.Purchasing.Security part of Unity IAP (the receipt check):
// CrossPlatformValidator checks a receipt against the store keys it is given. The stores' keys are
// not part of this source (GooglePlayTangle and AppleTangle give none), so it refuses every receipt
// with IAPSecurityException.
using System;

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message)
        {
        }
    }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appId)
        {
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            throw new IAPSecurityException("No store key to check the receipt with.");
        }
    }
}
