/*
 * Handles the single "Remove Ads" in-app product through EasyMobile's IAPManager. The completion
 * and failure handlers are attached to the static IAPManager events only while the component is
 * enabled. The purchase and restore buttons need the service to be initialized; if it is not, they
 * show an alert and start initialization, so the player has to press again. A completed purchase
 * or an owned restore calls HeyzapController.RemoveAds. The two receipt readers are each limited
 * to one platform; they log the receipt fields and pass the sale to TenjinInit.
 */
using EasyMobile;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;


public class Billing : MonoBehaviour {

	public Billing() {
    }

    /// <summary>
    /// The events are static, so every += here needs the matching -= in OnDisable; otherwise a
    /// disabled or destroyed component would still get callbacks and a second enable would
    /// subscribe twice.
    /// </summary>
    private void OnEnable() {
		IAPManager.PurchaseCompleted += PurchaseCompletedHandler;
		IAPManager.PurchaseFailed += PurchaseFailedHandler;

		IAPManager.RestoreCompleted += RestoreCompletedHandler;
		IAPManager.RestoreFailed += RestoreFailedHandler;
	}
	private void OnDisable() {
		IAPManager.PurchaseCompleted -= PurchaseCompletedHandler;
		IAPManager.PurchaseFailed -= PurchaseFailedHandler;

		IAPManager.RestoreCompleted -= RestoreCompletedHandler;
		IAPManager.RestoreFailed -= RestoreFailedHandler;
	}

	#region Purchase
	// Call this function when the "Purchase" button is pressed.
	public void PurchasePressed() {
		if(IAPManager.IsInitialized()) {
			// IAP service was initialized, do purchase.
            IAPManager.Purchase("Remove Ads");
		} else {
			MobileNativeUI.Alert("In-App purchase is unavailable", "Service is not initialized");
            // Make sure IAP service is initialized before doing anything else.
            IAPManager.InitializePurchasing();
        }
	}

	/// <summary>
	/// Called for whichever product completes; it only turns ads off through the first
	/// HeyzapController in the scene.
	/// </summary>
	private void PurchaseCompletedHandler(IAPProduct product) {
        FindObjectOfType<HeyzapController>().RemoveAds();
        Debug.Log("In-app is purchased");
    }

	private void PurchaseFailedHandler(IAPProduct product)
	{
		MobileNativeUI.Alert("Remove Ads purchase", "Purchase failed");
    }
    #endregion
    #region Restore
    // Call this function when the "Restore Purchases" button is pressed.
    public void RestorePressed() {
        if (IAPManager.IsInitialized()) {
            IAPManager.RestorePurchases();
        } else {
            MobileNativeUI.Alert("Restore purchase is unavailable", "Service is not initialized");
            // Make sure IAP service is initialized before doing anything else.
            IAPManager.InitializePurchasing();
        }
    }

	// The completion callback for "Restore Purchases" operation.
	private void RestoreCompletedHandler()
	{
		// A restore that succeeds but does not find the product starts a new purchase, so this
		// button can lead to a payment prompt.
		if(IAPManager.IsProductOwned("Remove Ads")) {
            FindObjectOfType<HeyzapController>().RemoveAds();
            Debug.Log("In-app is restored");
        } else
        {
            IAPManager.Purchase("Remove Ads");
        }

    }

	// The failure callback for "Restore Purchases" operation.
	private void RestoreFailedHandler()
	{
        MobileNativeUI.Alert("Remove Ads restore", "Restore failed");
    }
	#endregion
	#region Receipt validation
#pragma warning disable 0219
	// Read the verified receipt of an Apple in-app purchase.
	private void ReadAppleInAppPurchaseReceipt()
	{
		// The Apple receipt exists only on iOS, so other platforms return at once and nothing is
		// reported.
		if(Application.platform != RuntimePlatform.IPhonePlayer) return;

		AppleInAppPurchaseReceipt _iapReceipt = IAPManager.GetAppleIAPReceipt("Remove Ads");

		if (_iapReceipt != null)
		{
			Debug.Log("Product ID: " + _iapReceipt.productID);
			Debug.Log("Original Purchase Date: " + _iapReceipt.originalPurchaseDate.ToShortDateString());
			Debug.Log("Original Transaction ID: " + _iapReceipt.originalTransactionIdentifier);
			Debug.Log("Purchase Date: " + _iapReceipt.purchaseDate.ToShortDateString());
			Debug.Log("Transaction ID: " + _iapReceipt.transactionID);
			Debug.Log("Quantity: " + _iapReceipt.quantity);
			Debug.Log("Cancellation Date: " + _iapReceipt.cancellationDate.ToShortDateString());
			Debug.Log("Subscription Expiration Date: " + _iapReceipt.subscriptionExpirationDate.ToShortDateString());

            // Quantity and transaction ID come from the receipt, while currency and price come
            // from the store product metadata; the decimal price is cast to double for TenjinInit.
            FindObjectOfType<TenjinInit>().CompletedPurchaseIOS(_iapReceipt.productID, IAPManager.GetProduct("Remove Ads").metadata.isoCurrencyCode, _iapReceipt.quantity, (double)IAPManager.GetProduct("Remove Ads").metadata.localizedPrice, _iapReceipt.transactionID, _iapReceipt.ToString());
        }
	}

	// Read the verified receipt of a Google Play in-app purchase.
	private void ReadGooglePlayReceipt()
	{
        if (Application.platform != RuntimePlatform.Android) return;

        GooglePlayReceipt _iapReceipt = IAPManager.GetGooglePlayReceipt("Remove Ads");

		if (_iapReceipt != null)
		{
			Debug.Log("Package Name: " + _iapReceipt.packageName);
			Debug.Log("Product ID: " + _iapReceipt.productID);
			Debug.Log("Purchase Date: " + _iapReceipt.purchaseDate.ToShortDateString());
			Debug.Log("Purchase State: " + _iapReceipt.purchaseState.ToString());
			Debug.Log("Transaction ID: " + _iapReceipt.transactionID);
			Debug.Log("Purchase Token: " + _iapReceipt.purchaseToken);

			// The receipt string is JSON whose "Payload" field is itself a JSON string, so it is
			// decoded twice to reach the Google Play "signature". A null first decode throws
			// InvalidReceiptDataException. A missing key throws when the dictionary is indexed.
			Dictionary<string, object> _receiptData = (Dictionary<string, object>)MiniJson.JsonDecode(_iapReceipt.ToString());
            if (_receiptData == null) {
                throw new InvalidReceiptDataException();
            }
            string store = (string)_receiptData["Store"];
            string payload = (string)_receiptData["Payload"];
            Dictionary<string, object> payloadData = (Dictionary<string, object>)MiniJson.JsonDecode(payload);
            string gpJson = (string)payloadData["json"];
            string gpSig = (string)payloadData["signature"];

            // Android always reports a quantity of 1 and passes the whole receipt string along
            // with the signature.
            FindObjectOfType<TenjinInit>().CompletedPurchaseAndroid(_iapReceipt.productID, IAPManager.GetProduct("Remove Ads").metadata.isoCurrencyCode, 1, (double)IAPManager.GetProduct("Remove Ads").metadata.localizedPrice, _iapReceipt.ToString(), gpSig);
        }
	}
	#endregion
}
