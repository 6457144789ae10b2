// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security: CrossPlatformValidator,
// IPurchaseReceipt, GooglePlayReceipt, IAPSecurityException). It reads back the receipts the store stand-in writes;
// the store keys it is given (the tangle bytes) stay opaque and are never decoded.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message)
        {
        }
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public string productID { get; private set; }

        internal GooglePlayReceipt(string productID)
        {
            this.productID = productID;
        }
    }

    public class CrossPlatformValidator
    {
        readonly byte[] googlePublicKey;
        readonly string appBundleId;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            this.googlePublicKey = googlePublicKey;
            this.appBundleId = appBundleId;
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            if (unityIAPReceipt != null) {
                // Fields are picked out with a pattern over flat string values instead of JSON
                // parsing, and no signature is checked, whereas Unity IAP verifies Google Play
                // receipts with the key.
                foreach (Match m in Regex.Matches(unityIAPReceipt, "\"(\\w+)\":\"([^\"]*)\"")) {
                    fields[m.Groups[1].Value] = m.Groups[2].Value;
                }
            }
            string store, transaction, package, product;
            if (!fields.TryGetValue("Store", out store) || !fields.TryGetValue("TransactionID", out transaction)
                || !fields.TryGetValue("packageName", out package) || !fields.TryGetValue("productId", out product)) {
                throw new IAPSecurityException("malformed receipt");
            }
            // Only Google Play receipts pass here, since the Apple certificate is never kept.
            if (store != "GooglePlay" || googlePublicKey == null || googlePublicKey.Length == 0) {
                throw new IAPSecurityException("no key to validate a " + store + " receipt");
            }
            if (package != appBundleId) {
                throw new IAPSecurityException("receipt is for another app: " + package);
            }
            return new IPurchaseReceipt[] { new GooglePlayReceipt(product) };
        }
    }
}
