/*
 * Sets up Unity IAP for eleven products and turns each completed store transaction into saved game
 * state. Awake publishes the component as Instance, and Start calls InitializePurchasing only
 * while the static store controller is still unset, since that controller outlives any single
 * component. The store answers through the IStoreListener callbacks below. The buy methods send
 * requests through BuyProductID, which works only after OnInitialized has run. ProcessPurchase
 * matches the product id, writes PlayerPrefs keys, calls MenuControl.instance and reports the sale
 * to analytics and AppsFlyer.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

public class IAPManager : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Static, so a later IAPManager reuses the controller stored by OnInitialized instead of
	/// initializing again; null until that callback runs.
	/// </summary>
	private static IStoreController m_StoreController;

	/// <summary>
	/// Assigned together with m_StoreController in OnInitialized; IsInitialized needs both, and
	/// RestorePurchases takes the Apple extension from it.
	/// </summary>
	private static IExtensionProvider m_StoreExtensionProvider;

	/// <summary>
	/// These ids must match the ids configured in the stores and the ones compared in
	/// ProcessPurchase, since a purchase whose id matches no branch there only logs and grants
	/// nothing.
	/// </summary>
	public static string PRODUCT_800 = "sn800";
	public static string PRODUCT_332 = "sn332";
	public static string PRODUCT_187 = "sn187";
	public static string PRODUCT_25 = "sn25";
	public static string PRODUCT_50 = "sn50";
	public static string PRODUCT_120 = "sn120";

	/// <summary>
	/// These four are registered as NonConsumable, so each of their buy methods first checks a
	/// PlayerPrefs flag that ProcessPurchase sets.
	/// </summary>
	public static string PRODUCT_starter = "snstarter";
	public static string PRODUCT_pro1 = "snpro1";
	public static string PRODUCT_pro2 = "snpro2";
	public static string PRODUCT_noads = "snnoads";

	public static string PRODUCT_refill = "snrefill";

	private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";

	private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

	static System.Action<bool> restoreCallback;

    /// <summary>
    /// Set in Awake; if several instances exist, the last one to wake is the one stored.
    /// </summary>
    public static IAPManager Instance{ get; set; }
    void Awake()
    {
		Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        // Checks only the static controller; InitializePurchasing repeats a fuller check of both
        // store fields.
        if (m_StoreController == null)
		{
			InitializePurchasing();

		}
    }


	/// <summary>
	/// Registers every product with its type and starts asynchronous initialization; the result
	/// arrives later through OnInitialized or OnInitializeFailed, so a buy call made right after
	/// this still logs "Not initialized".
	/// </summary>
	public void InitializePurchasing()
	{
		if (IsInitialized())
		{
			return;
		}
		// The empty module array adds no extra purchasing modules beyond the standard one.
		ConfigurationBuilder configurationBuilder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance(), new IPurchasingModule[0]);
		configurationBuilder.AddProduct(PRODUCT_800, ProductType.Consumable);
		configurationBuilder.AddProduct(PRODUCT_187, ProductType.Consumable);
		configurationBuilder.AddProduct(PRODUCT_25, ProductType.Consumable);
		configurationBuilder.AddProduct(PRODUCT_50, ProductType.Consumable);
		configurationBuilder.AddProduct(PRODUCT_120, ProductType.Consumable);
		configurationBuilder.AddProduct(PRODUCT_332, ProductType.Consumable);
		configurationBuilder.AddProduct(PRODUCT_refill, ProductType.Consumable);
		configurationBuilder.AddProduct(PRODUCT_starter, ProductType.NonConsumable);
		configurationBuilder.AddProduct(PRODUCT_pro1, ProductType.NonConsumable);
		configurationBuilder.AddProduct(PRODUCT_pro2, ProductType.NonConsumable);
		configurationBuilder.AddProduct(PRODUCT_noads, ProductType.NonConsumable);
		// Passes this component as the listener, so every store callback comes back to this
		// instance.
		UnityPurchasing.Initialize(this, configurationBuilder);
	}
	/// <summary>
	/// Each buy method only forwards a fixed product id to BuyProductID.
	/// </summary>
	public void buy800()
	{
		BuyProductID(PRODUCT_800);
	}
	public void buy187()
	{
		BuyProductID(PRODUCT_187);
	}
	public void buy25()
	{
		BuyProductID(PRODUCT_25);
	}
	public void buy50()
	{
		BuyProductID(PRODUCT_50);
	}
	public void buy120()
	{
		BuyProductID(PRODUCT_120);
	}
	public void buy332()
	{
		BuyProductID(PRODUCT_332);
	}	
	public void buyrefill()
	{
		BuyProductID(PRODUCT_refill);
	}
    /// <summary>
    /// GetInt returns 0 for a missing key, so the pack stays purchasable until ProcessPurchase
    /// stores starterpack as 1; clearing PlayerPrefs makes it purchasable again.
    /// </summary>
    public void buystarter()
	{
	if (PlayerPrefs.GetInt("starterpack") == 0)
		{
			BuyProductID(PRODUCT_starter);
		}
		
	}
	public void buypro1()
	{
	if (PlayerPrefs.GetInt("pro1") == 0)
		{
			BuyProductID(PRODUCT_pro1);
		}
	}
	public void buypro2()
	{
		if (PlayerPrefs.GetInt("pro2") == 0)
		{
			BuyProductID(PRODUCT_pro2);
		}
	}
public void buynoads()
	{
		if (PlayerPrefs.GetInt("noads") == 0)
		{
			BuyProductID(PRODUCT_noads);
		}
	}
	/// <summary>
	/// Both store objects must be set; they are only assigned, together, in OnInitialized.
	/// </summary>
	private bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	/// <summary>
	/// Logs and returns when the store is not ready, the controller does not know the id, or the
	/// product is unavailable; otherwise the outcome arrives asynchronously via ProcessPurchase or
	/// OnPurchaseFailed.
	/// </summary>
	private void BuyProductID(string productId)
	{
		if (IsInitialized())
		{
			Product product = m_StoreController.products.WithID(productId);
			if (product != null && product.availableToPurchase)
			{
				Debug.Log($"Purchasing product asychronously: '{product.definition.id}'");
				m_StoreController.InitiatePurchase(product);
			}
			else
			{
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		else
		{
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}

	/// <summary>
	/// Restore is attempted only on iPhone and macOS players; elsewhere it logs and returns.
	/// Restored transactions arrive through ProcessPurchase, so the callback here only reports
	/// whether the request finished.
	/// </summary>
	public void RestorePurchases()
	{
		if (!IsInitialized())
		{
			Debug.Log("RestorePurchases FAIL. Not initialized.");
		}
		else if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.OSXPlayer)
		{
			RuntimePlatform platform = Application.platform;
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + platform);
		}
		else
		{
			Debug.Log("RestorePurchases started ...");
			IAppleExtensions extension = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			extension.RestoreTransactions(delegate(bool result)
			{
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
	}

	/// <summary>
	/// Unity IAP calls this once initialization succeeds; storing both objects is what makes
	/// IsInitialized true and unblocks buying and restoring.
	/// </summary>
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("OnInitialized: PASS");
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
	}

	/// <summary>
	/// Both static fields stay null, so later buy and restore calls log "Not initialized"; nothing
	/// retries here, but the Start of a new IAPManager will call InitializePurchasing again.
	/// </summary>
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}

	/// <summary>
	/// Matches the purchased id with an ordinal, case-sensitive comparison and applies that
	/// product's rewards. Every branch sets alimvar to 1 and calls into MenuControl.instance. It
	/// also reports the price twice: once through LogPurchasedEvent and once as an af_purchase
	/// event.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) 
	{
		if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_800, System.StringComparison.Ordinal))
		{

			// Example: with para at 10000, this branch saves 810000.
			PlayerPrefs.SetInt("para", PlayerPrefs.GetInt("para") + 800000);
			MenuControl.instance.SatinAlimKontrol();
			PlayerPrefs.SetInt("alimvar", 1);

			
			MenuControl.instance.LogPurchasedEvent(1, "gold", "80kgold", "dolar", 109.99);

			// af_revenue is a string copy of the price passed to LogPurchasedEvent just above, so
			// a price change has to be made in both places; the same pairing repeats in every
			// branch.
			System.Collections.Generic.Dictionary<string, string> af2 = new System.Collections.Generic.Dictionary<string, string>();
			af2.Add("af_currency", "USD");
			af2.Add("af_revenue", "109.99");
			af2.Add("af_quantity", "1");
			AppsFlyer.trackRichEvent("af_purchase", af2);


			Debug.Log("Basarili");
		}
		else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_187, System.StringComparison.Ordinal))
		{

			PlayerPrefs.SetInt("para", PlayerPrefs.GetInt("para") + 187000);
			MenuControl.instance.SatinAlimKontrol();
			PlayerPrefs.SetInt("alimvar", 1);


			MenuControl.instance.LogPurchasedEvent(1, "gold", "187kgold", "dolar", 32.99);

			System.Collections.Generic.Dictionary<string, string> af2 = new System.Collections.Generic.Dictionary<string, string>();
			af2.Add("af_currency", "USD");
			af2.Add("af_revenue", "32.99");
			af2.Add("af_quantity", "1");
			AppsFlyer.trackRichEvent("af_purchase", af2);

			Debug.Log("Basarili");
		}
		else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_25, System.StringComparison.Ordinal))
		{

			PlayerPrefs.SetInt("para", PlayerPrefs.GetInt("para") + 25000);
			MenuControl.instance.SatinAlimKontrol();
			PlayerPrefs.SetInt("alimvar", 1);

			MenuControl.instance.LogPurchasedEvent(1, "gold", "25kgold", "dolar", 5.99);
			System.Collections.Generic.Dictionary<string, string> af2 = new System.Collections.Generic.Dictionary<string, string>();
			af2.Add("af_currency", "USD");
			af2.Add("af_revenue", "5.99");
			af2.Add("af_quantity", "1");
			AppsFlyer.trackRichEvent("af_purchase", af2);
			Debug.Log("Basarili");
		}
		else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_50, System.StringComparison.Ordinal))
		{

			PlayerPrefs.SetInt("para", PlayerPrefs.GetInt("para") + 50000);
			MenuControl.instance.SatinAlimKontrol();
			PlayerPrefs.SetInt("alimvar", 1);

			MenuControl.instance.LogPurchasedEvent(1, "gold", "50kgold", "dolar", 9.99);
			System.Collections.Generic.Dictionary<string, string> af2 = new System.Collections.Generic.Dictionary<string, string>();
			af2.Add("af_currency", "USD");
			af2.Add("af_revenue", "9.99");
			af2.Add("af_quantity", "1");
			AppsFlyer.trackRichEvent("af_purchase", af2);
			Debug.Log("Basarili");
		}
		else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_120, System.StringComparison.Ordinal))
		{

			PlayerPrefs.SetInt("para", PlayerPrefs.GetInt("para") + 120000);
			MenuControl.instance.SatinAlimKontrol();
			PlayerPrefs.SetInt("alimvar", 1);

			MenuControl.instance.LogPurchasedEvent(1, "gold", "120kgold", "dolar", 19.99);
			System.Collections.Generic.Dictionary<string, string> af2 = new System.Collections.Generic.Dictionary<string, string>();
			af2.Add("af_currency", "USD");
			af2.Add("af_revenue", "19.99");
			af2.Add("af_quantity", "1");
			AppsFlyer.trackRichEvent("af_purchase", af2);
			Debug.Log("Basarili");
		}
		else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_refill, System.StringComparison.Ordinal))
		{
			// Unlike the other branches, refill adds no para and does not call SatinAlimKontrol;
			// it only calls RefillFulle.
			MenuControl.instance.RefillFulle();
			PlayerPrefs.SetInt("alimvar", 1);
			MenuControl.instance.LogPurchasedEvent(1, "extra", "refill", "dolar", 1.99);
			System.Collections.Generic.Dictionary<string, string> af2 = new System.Collections.Generic.Dictionary<string, string>();
			af2.Add("af_currency", "USD");
			af2.Add("af_revenue", "1.99");
			af2.Add("af_quantity", "1");
			AppsFlyer.trackRichEvent("af_purchase", af2);
			Debug.Log("Basarili");
		}
		else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_starter, System.StringComparison.Ordinal))
		{
			// Each pack branch stores the ownership flag its buy method checks (starterpack, pro1
			// or pro2), sets aktifsilah and adds a fixed para bonus; here para 500 becomes 3500.
			PlayerPrefs.SetInt("silah1", 1);
			PlayerPrefs.SetInt("starterpack", 1);
			PlayerPrefs.SetInt("aktifsilah", 1);
			PlayerPrefs.SetInt("para", PlayerPrefs.GetInt("para") + 3000);
			PlayerPrefs.SetInt("alimvar", 1);
			MenuControl.instance.SatinAlimKontrol();

			MenuControl.instance.LogPurchasedEvent(1, "pack", "starter", "dolar", 7.99);
			System.Collections.Generic.Dictionary<string, string> af2 = new System.Collections.Generic.Dictionary<string, string>();
			af2.Add("af_currency", "USD");
			af2.Add("af_revenue", "7.99");
			af2.Add("af_quantity", "1");
			AppsFlyer.trackRichEvent("af_purchase", af2);
			Debug.Log("Basarili");
		}
		else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_pro1, System.StringComparison.Ordinal))
		{
			PlayerPrefs.SetInt("silah2", 1);
			PlayerPrefs.SetInt("aktifsilah", 2);
			PlayerPrefs.SetInt("pro1", 1);
			PlayerPrefs.SetInt("para", PlayerPrefs.GetInt("para") + 25000);
			PlayerPrefs.SetInt("alimvar", 1);
			MenuControl.instance.SatinAlimKontrol();

			MenuControl.instance.LogPurchasedEvent(1, "pack", "pro1", "dolar", 10.99);
			System.Collections.Generic.Dictionary<string, string> af2 = new System.Collections.Generic.Dictionary<string, string>();
			af2.Add("af_currency", "USD");
			af2.Add("af_revenue", "10.99");
			af2.Add("af_quantity", "1");
			AppsFlyer.trackRichEvent("af_purchase", af2);
			Debug.Log("Basarili");
		}
		else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_pro2, System.StringComparison.Ordinal))
		{
			PlayerPrefs.SetInt("silah3", 1);
			PlayerPrefs.SetInt("pro2", 1);
			PlayerPrefs.SetInt("aktifsilah", 3);
			PlayerPrefs.SetInt("para", PlayerPrefs.GetInt("para") + 60000);
			PlayerPrefs.SetInt("alimvar", 1);
			MenuControl.instance.SatinAlimKontrol();

			MenuControl.instance.LogPurchasedEvent(1, "pack", "pro2", "dolar", 64.99);
			System.Collections.Generic.Dictionary<string, string> af2 = new System.Collections.Generic.Dictionary<string, string>();
			af2.Add("af_currency", "USD");
			af2.Add("af_revenue", "64.99");
			af2.Add("af_quantity", "1");
			AppsFlyer.trackRichEvent("af_purchase", af2);
			Debug.Log("Basarili");
		}
		else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_noads, System.StringComparison.Ordinal))
		{
			// Only the noads flag is stored, and buynoads checks it before starting another
			// purchase.
			PlayerPrefs.SetInt("noads", 1);
			MenuControl.instance.SatinAlimKontrol();
			PlayerPrefs.SetInt("alimvar", 1);

			MenuControl.instance.LogPurchasedEvent(1, "extra", "noads", "dolar", 3.99);
			System.Collections.Generic.Dictionary<string, string> af2 = new System.Collections.Generic.Dictionary<string, string>();
			af2.Add("af_currency", "USD");
			af2.Add("af_revenue", "3.99");
			af2.Add("af_quantity", "1");
			AppsFlyer.trackRichEvent("af_purchase", af2);
			Debug.Log("Basarili");
		}
		else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_332, System.StringComparison.Ordinal))
		{

			// This branch sits last in the chain, but the order of branches does not matter
			// because all the ids are distinct.
			PlayerPrefs.SetInt("para", PlayerPrefs.GetInt("para") + 332000);
			PlayerPrefs.SetInt("alimvar", 1);
			MenuControl.instance.SatinAlimKontrol();

			MenuControl.instance.LogPurchasedEvent(1, "gold", "332kgold", "dolar", 57.99);
			System.Collections.Generic.Dictionary<string, string> af2 = new System.Collections.Generic.Dictionary<string, string>();
			af2.Add("af_currency", "USD");
			af2.Add("af_revenue", "57.99");
			af2.Add("af_quantity", "1");
			AppsFlyer.trackRichEvent("af_purchase", af2);
			Debug.Log("Basarili");
		}
		else
		{
            // An id that matches no branch gets only this log and no reward.
            Debug.Log("basarisiz");
        }

		// Returned for every id, matched or not, so the store treats the transaction as finished
		// and does not deliver it again; rewards therefore have to be saved before this return.
		return PurchaseProcessingResult.Complete;
	}

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		// Only logs the store-specific id and the reason; a failed or cancelled purchase leaves
		// PlayerPrefs unchanged.
		Debug.Log($"OnPurchaseFailed: FAIL. Product: '{product.definition.storeSpecificId}', PurchaseFailureReason: {failureReason}");
	}


}
