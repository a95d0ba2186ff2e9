// Stand-in for GooglePlayTangle and AppleTangle, the key holders that Unity IAP's receipt
// obfuscator generates into UnityEngine.Purchasing.Security. They hold NO key: the stores' public
// keys are not part of this source, so Data() gives an empty array, and CrossPlatformValidator then
// refuses every receipt with IAPSecurityException. No key is made up here, and nothing decodes
// obfuscated data.
namespace UnityEngine.Purchasing.Security
{
    public static class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public static class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }
}
