/*
 * Sells in-game currency on iOS and Android through two separate platform store managers. IAPInit
 * registers the five product ids with the current platform's manager, attaches the event handlers
 * and loads the store. buyItem then starts a purchase, and the store's purchase callback adds the
 * matching amount to Currency and totalcurrencyearned through InventoryManager. The shared static
 * success flag is cleared by IAPInit and buyItem and set only when a purchase callback reports
 * success. On any platform other than iPhone or Android, both methods do nothing.
 */
using UnityEngine;

[System.Serializable]
public partial class IAPManager : MonoBehaviour
{
	[System.NonSerialized]
	public static bool success = false;

	[System.NonSerialized]
	public static string[] purchaseables = new string[] {"dd.currency.1", "dd.currency.2", "dd.currency.3", "dd.currency.4", "dd.currency.5"};
	
	[System.NonSerialized]
	public static string base64EncodedPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

	public virtual void Start() {
		//nothing on start
	}

	public static void IAPInit()
	{
		success = false;
		//for ios use in-app-manager
		if(Application.platform == RuntimePlatform.IPhonePlayer) 
		{
			foreach (var k in purchaseables )
			{
				// Every id must be registered before loadStore runs further down, or the store
				// will not know the product.
				InAppPurchaseManager.instance.addProductId(k);
			}
			//add event listeners
			InAppPurchaseManager.instance.addEventListener("product_bought", onProductBought); 
			InAppPurchaseManager.instance.addEventListener("transaction_failed", onTransactionFailed); 
			InAppPurchaseManager.instance.addEventListener("restore_transaction_failed", onRestoreTransactionFailed);
			InAppPurchaseManager.instance.addEventListener("verification_responce", onVerificationResponce);
			//loading store
			InAppPurchaseManager.instance.loadStore();
		}
		//for android use AndroidInAppPurchaseManager
		else if(Application.platform == RuntimePlatform.Android) 
		{
			foreach (var k in purchaseables )
			{
				AndroidInAppPurchaseManager.instance.addProduct(k);
			}
			//add event listeners
			//on product purchase finished 
			AndroidInAppPurchaseManager.instance.addEventListener("on_product_purchased", OnProductPurchased);
			//on consumable product finished, availble only for AndroidInAppPurchaseManager.CONSUMABLE products
			AndroidInAppPurchaseManager.instance.addEventListener("on_product_consumed", OnProductConsumed);
			AndroidInAppPurchaseManager.instance.addEventListener("on_billing_setup_finished", OnBillingConnected);
			//init Manager
			AndroidInAppPurchaseManager.instance.loadStore(base64EncodedPublicKey);

		}
	}

	//Initial Setup Handlers
	private static void onProductBought( CEvent e ) {
		IOSStoreKitResponce responce =  e.data as IOSStoreKitResponce;
		
		Debug.Log("STORE KIT GOT BUY: " + responce.productIdentifier);
		Debug.Log("RECIPT: " + responce.receipt);
		
		success = true;

		// Stays 0 for an unrecognised product id, so nothing is credited and the message shows
		// "Purchased 0 Star Dots".
		int amt = 0;

		string productId = responce.productIdentifier;
		// For example, "dd.currency.3" matches index 2 and adds 12500 to both the spendable
		// balance and the lifetime total.
		if (productId == IAPManager.purchaseables[0])
		{
			  InventoryManager.Increment("Currency",1500);
			  InventoryManager.Increment("totalcurrencyearned",1500);
			  amt = 1500;
		}
		else if (productId == IAPManager.purchaseables[1])
		{
			  InventoryManager.Increment("Currency",4000);
			  InventoryManager.Increment("totalcurrencyearned",4000);
			  amt = 4000;
		}
		else if (productId == IAPManager.purchaseables[2])
		{
			  InventoryManager.Increment("Currency",12500);
			  InventoryManager.Increment("totalcurrencyearned",12500);
			  amt = 12500;
		}
		else if (productId == IAPManager.purchaseables[3])
		{
			  InventoryManager.Increment("Currency",32000);
			  InventoryManager.Increment("totalcurrencyearned",32000);
			  amt = 32000;
		}
		else if (productId == IAPManager.purchaseables[4])
		{
			  InventoryManager.Increment("Currency",80000);
			  InventoryManager.Increment("totalcurrencyearned",80000);
			  amt = 80000;
		}
		
		IOSNative.showMessage("Success", "Purchased " + amt + " Star Dots");
	}

	private static void onRestoreTransactionFailed() {
	}
	
	
	private static void onTransactionFailed( CEvent e ) {
		IOSStoreKitResponce responce =  e.data as IOSStoreKitResponce;
		IOSNative.showMessage("Fail", responce.error);
	}

	private static void onVerificationResponce( CEvent e ) {
		IOSStoreKitVerificationResponce responce =  e.data as IOSStoreKitVerificationResponce;
		Debug.Log("ORIJINAL JSON ON: " + responce.orijinalJSON);
	}

	//Android
	private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) {
		
		// Uses the same mapping as the iOS handler but shows no message; an unrecognised sku is
		// credited nothing.
		string sku = purchase.SKU;
		if (sku == IAPManager.purchaseables[0])
		{
			  InventoryManager.Increment("Currency",1500);
			  InventoryManager.Increment("totalcurrencyearned",1500);
		}
		else if (sku == IAPManager.purchaseables[1])
		{
			  InventoryManager.Increment("Currency",4000);
			  InventoryManager.Increment("totalcurrencyearned",4000);
		}
		else if (sku == IAPManager.purchaseables[2])
		{
			  InventoryManager.Increment("Currency",12500);
			  InventoryManager.Increment("totalcurrencyearned",12500);
		}
		else if (sku == IAPManager.purchaseables[3])
		{
			  InventoryManager.Increment("Currency",32000);
			  InventoryManager.Increment("totalcurrencyearned",32000);
		}
		else if (sku == IAPManager.purchaseables[4])
		{
			  InventoryManager.Increment("Currency",80000);
			  InventoryManager.Increment("totalcurrencyearned",80000);
		}
		
		// Runs after crediting and runs for every sku, recognised or not.
		AndroidInAppPurchaseManager.instance.consume(purchase.SKU);
		
	}
	
	private static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase) {
	}
	
	//--------------------------------------
	//  EVENTS
	//--------------------------------------
	
	private static void OnProductPurchased(CEvent e) {
		BillingResult result = e.data as BillingResult;
		// Failed results only log, leaving success false and crediting nothing.
		if(result.isSuccess) {
			success = true;
			OnProcessingPurchasedProduct(result.purchase);
			
		} 
		
		Debug.Log("Purchased Responce: " + result.response.ToString()  + " " + result.message);
		
	}
	
	private static void OnProductConsumed(CEvent e) {
		BillingResult result = e.data as BillingResult;
		if(result.isSuccess) {
			OnProcessingConsumeProduct(result.purchase);
		}
		
		Debug.Log("Cousume Responce: " + result.response.ToString() + " " + result.message);
	}
	
	private static void OnBillingConnected(CEvent e)  {
		BillingResult result = e.data as BillingResult;
		// Detaches itself first, so setup is handled only once even if the event fires again.
		AndroidInAppPurchaseManager.instance.removeEventListener("on_billing_setup_finished", OnBillingConnected);
		
		if(result.isSuccess) {
			AndroidInAppPurchaseManager.instance.retrieveProducDetails();
			
			// The retrieval listener is attached only after a successful connection, so a failed
			// setup never retrieves product details.
			AndroidInAppPurchaseManager.instance.addEventListener("on_retrieve_produc_finished", OnRetriveProductsFinised);
		}
		
		Debug.Log("Connection Responce: " + result.response.ToString() + " " + result.message);
	}
	
	private static void OnRetriveProductsFinised(CEvent e) {
		
		BillingResult result = e.data as BillingResult;
		// Removes itself, so each listener registration handles exactly one retrieval result.
		AndroidInAppPurchaseManager.instance.removeEventListener("on_retrieve_produc_finished", OnRetriveProductsFinised);
		
		Debug.Log("Connection Responce: " + result.response.ToString() + " " + result.message);
	}


	public  static void buyItem(string productId) 
	{
		// Cleared before the purchase starts, so a true value left over from an earlier purchase
		// is not mistaken for this one.
		success = false;
		//android and ios use different managers for in-app-purchases
		//we need to check each platform and then call specific API
		//one for android the other for ios 

		if(Application.platform == RuntimePlatform.IPhonePlayer) 
		{
			InAppPurchaseManager.instance.buyProduct(productId);
		} 
		else if(Application.platform == RuntimePlatform.Android)
		{
			AndroidInAppPurchaseManager.instance.purchase(productId);
		}
	}

	public virtual void Update() {
	}
}
