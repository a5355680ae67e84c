/*
 * Reports completed purchases to Tenjin using the configured API key.
 */
using UnityEngine;

 public class TenjinInit : MonoBehaviour {
     public string tenjinApiKey;

     /// <summary>
     /// iOS purchases pass the transaction id and no signature.
     /// </summary>
     public void CompletedPurchaseIOS(string ProductId, string CurrencyCode,
         int Quantity, double UnitPrice, string TransactionId, string Receipt) {
         BaseTenjin instance = Tenjin.getInstance (tenjinApiKey);
         instance.Transaction(ProductId, CurrencyCode, Quantity, UnitPrice, TransactionId, Receipt, null);
     }

     /// <summary>
     /// Android purchases pass the receipt signature and no transaction id.
     /// </summary>
     public void CompletedPurchaseAndroid(string ProductId, string CurrencyCode,
         int Quantity, double UnitPrice, string Receipt, string Signature) {
         BaseTenjin instance = Tenjin.getInstance (tenjinApiKey);
         instance.Transaction(ProductId, CurrencyCode, Quantity, UnitPrice, null, Receipt, Signature);
     }
 }
