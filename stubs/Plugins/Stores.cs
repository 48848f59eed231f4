// Stand-ins for the Google Play and App Store billing plug-ins, written from how the game calls
// them (not the plug-ins' code). There is no store here: a purchase answers unpaid, unless a
// test's own call has set paysForTests on the store's instance.

public class GooglePurchaseTemplate
{
	public string SKU;
}

public class BillingResult
{
	public bool isSuccess;
	public int response;
	public string message;
	public GooglePurchaseTemplate purchase;
}

public class AndroidInAppPurchaseManager : EventDispatcher
{
	public static AndroidInAppPurchaseManager instance = new AndroidInAppPurchaseManager();
	public bool paysForTests;

	public void addProduct(string sku) { UnityEngine.Debug.Log("[Google Play Billing] product " + sku); }

	/// <summary>
	/// The public key is ignored here, whereas the real billing plug-in uses it to verify purchase
	/// signatures.
	/// </summary>
	public void loadStore(string publicKey) { Answer("Google Play Billing", "on_billing_setup_finished", Result(true, 0, "setup finished", null)); }

	public void retrieveProducDetails() { Answer("Google Play Billing", "on_retrieve_produc_finished", Result(true, 0, "products retrieved", null)); }

	public void purchase(string sku)
	{
		UnityEngine.Debug.Log("[Google Play Billing] purchase " + sku + (paysForTests ? " paid" : " not paid"));
		Answer("Google Play Billing", "on_product_purchased", paysForTests ? Result(true, 0, "purchased", sku) : Result(false, 1, "not paid", sku));
	}

	/// <summary>
	/// This answers success for any SKU, even one never bought, whereas Google Play billing fails
	/// with item not owned.
	/// </summary>
	public void consume(string sku) { Answer("Google Play Billing", "on_product_consumed", Result(true, 0, "consumed", sku)); }

	static BillingResult Result(bool success, int response, string message, string sku)
	{
		return new BillingResult { isSuccess = success, response = response, message = message, purchase = sku == null ? null : new GooglePurchaseTemplate { SKU = sku } };
	}
}

public class IOSStoreKitResponce
{
	public string productIdentifier;
	public string receipt;
	public string error;
}

public class IOSStoreKitVerificationResponce
{
	public string orijinalJSON;
}

public class InAppPurchaseManager : EventDispatcher
{
	public static InAppPurchaseManager instance = new InAppPurchaseManager();
	public bool paysForTests;

	public void addProductId(string id) { UnityEngine.Debug.Log("[App Store] product " + id); }

	public void loadStore() { UnityEngine.Debug.Log("[App Store] store loaded"); }

	public void buyProduct(string id)
	{
		UnityEngine.Debug.Log("[App Store] purchase " + id + (paysForTests ? " paid" : " not paid"));
		if (paysForTests) Answer("App Store", "product_bought", new IOSStoreKitResponce { productIdentifier = id, receipt = "local receipt" });
		else Answer("App Store", "transaction_failed", new IOSStoreKitResponce { productIdentifier = id, error = "Not paid: there is no store here" });
	}
}
