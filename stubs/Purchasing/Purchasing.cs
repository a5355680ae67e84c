// Stand-in for Unity IAP (namespaces UnityEngine.Purchasing and UnityEngine.Purchasing.Security),
// written for this project: the product, receipt and JSON types the game's Billing reads. No store.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine.Purchasing {
    public class ProductMetadata {
        public string isoCurrencyCode { get; set; } = "";
        public decimal localizedPrice { get; set; }
    }

    public class Product {
        public ProductMetadata metadata { get; set; } = new ProductMetadata();
    }

    /// <summary>JSON reader: objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;,
    /// numbers double; null for null or malformed input.</summary>
    public static class MiniJson {
        public static object JsonDecode(string json) {
            if (json == null) return null;
            try {
                using (JsonDocument doc = JsonDocument.Parse(json)) return Convert(doc.RootElement);
            } catch (JsonException) {
                return null;
            }
        }

        static object Convert(JsonElement e) {
            switch (e.ValueKind) {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = Convert(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item));
                    return list;
                case JsonValueKind.String: return e.GetString();
                // Every number becomes a double in this stub, unlike Unity IAP's MiniJson, which
                // gives a long for a number written without a decimal point.
                case JsonValueKind.Number: return e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}

namespace UnityEngine.Purchasing.Security {
    public class AppleInAppPurchaseReceipt {
        public string productID { get; set; }
        public string transactionID { get; set; }
        public string originalTransactionIdentifier { get; set; }
        public int quantity { get; set; }
        public DateTime purchaseDate { get; set; }
        public DateTime originalPurchaseDate { get; set; }
        public DateTime cancellationDate { get; set; }
        public DateTime subscriptionExpirationDate { get; set; }
    }

    public enum GooglePlayPurchaseState { Purchased, Cancelled, Refunded }

    public class GooglePlayReceipt {
        public string productID { get; set; }
        public string transactionID { get; set; }
        public string packageName { get; set; }
        public string purchaseToken { get; set; }
        public DateTime purchaseDate { get; set; }
        public GooglePlayPurchaseState purchaseState { get; set; }
    }

    public class InvalidReceiptDataException : Exception { }
}
