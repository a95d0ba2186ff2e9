// Stand-in for the UnityEngine.Purchasing.Security part of Unity IAP (the receipt check):
// CrossPlatformValidator checks a receipt's signature against the store keys it is given. Given no
// key at all (empty or null key bytes, as GooglePlayTangle and AppleTangle give), it refuses every
// receipt with IAPSecurityException. A Google Play receipt is accepted only when its purchase data
// carries a valid RSA (PKCS#1, SHA-1) signature under the given Google public key (X.509
// SubjectPublicKeyInfo bytes) and names this app; Apple receipts are always refused, as this
// stand-in cannot check them.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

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
        public IAPSecurityException()
        {
        }

        public IAPSecurityException(string message) : base(message)
        {
        }
    }

    public class CrossPlatformValidator
    {
        private readonly byte[] googlePublicKey;
        private readonly byte[] appleRootCert;
        private readonly string appId;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appId)
        {
            this.googlePublicKey = googlePublicKey ?? new byte[0];
            this.appleRootCert = appleRootCert ?? new byte[0];
            this.appId = appId;
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            if (googlePublicKey.Length == 0 && appleRootCert.Length == 0)
            {
                throw new IAPSecurityException("No store key to check the receipt with.");
            }

            try
            {
                using (JsonDocument receipt = JsonDocument.Parse(unityIAPReceipt ?? ""))
                {
                    string store = receipt.RootElement.GetProperty("Store").GetString();
                    string payload = receipt.RootElement.GetProperty("Payload").GetString();
                    if (store == "GooglePlay")
                    {
                        return new IPurchaseReceipt[] { ValidateGooglePlay(payload) };
                    }
                    if (store == "AppleAppStore" || store == "MacAppStore")
                    {
                        throw new IAPSecurityException("Apple receipts cannot be checked here.");
                    }
                    throw new IAPSecurityException("Receipt from an unknown store: " + store);
                }
            }
            catch (Exception exception) when (exception is JsonException || exception is KeyNotFoundException
                || exception is InvalidOperationException || exception is FormatException || exception is ArgumentException)
            {
                throw new IAPSecurityException("Malformed receipt: " + exception.Message);
            }
        }

        private PurchaseReceipt ValidateGooglePlay(string payload)
        {
            if (googlePublicKey.Length == 0)
            {
                throw new IAPSecurityException("No Google Play key to check the receipt with.");
            }

            string purchaseJson;
            byte[] signature;
            using (JsonDocument document = JsonDocument.Parse(payload))
            {
                purchaseJson = document.RootElement.GetProperty("json").GetString();
                signature = Convert.FromBase64String(document.RootElement.GetProperty("signature").GetString());
            }

            using (RSA rsa = RSA.Create())
            {
                try
                {
                    rsa.ImportSubjectPublicKeyInfo(googlePublicKey, out _);
                }
                catch (CryptographicException)
                {
                    throw new IAPSecurityException("The Google Play key is not a public key.");
                }
                if (signature.Length == 0
                    || !rsa.VerifyData(Encoding.UTF8.GetBytes(purchaseJson), signature, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1))
                {
                    throw new IAPSecurityException("The receipt's signature does not match the Google Play key.");
                }
            }

            using (JsonDocument purchase = JsonDocument.Parse(purchaseJson))
            {
                JsonElement root = purchase.RootElement;
                if (!string.IsNullOrEmpty(appId) && root.GetProperty("packageName").GetString() != appId)
                {
                    throw new IAPSecurityException("The receipt is for another app.");
                }
                return new PurchaseReceipt(
                    root.GetProperty("productId").GetString(),
                    DateTimeOffset.FromUnixTimeMilliseconds(root.GetProperty("purchaseTime").GetInt64()).UtcDateTime,
                    root.GetProperty("orderId").GetString());
            }
        }
    }

    internal sealed class PurchaseReceipt : IPurchaseReceipt
    {
        public string productID { get; private set; }
        public DateTime purchaseDate { get; private set; }
        public string transactionID { get; private set; }

        internal PurchaseReceipt(string productID, DateTime purchaseDate, string transactionID)
        {
            this.productID = productID;
            this.purchaseDate = purchaseDate;
            this.transactionID = transactionID;
        }
    }
}
