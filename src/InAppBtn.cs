/*
 * Wraps OpenIAB billing for the Google store. Start maps each SKU and initializes the library, and
 * results arrive through OpenIABEventManager callbacks that are subscribed in OnEnable and removed
 * in OnDisable. The billing-supported callback marks the component ready and queries inventory.
 * Inventory results restore ad removal and consume any leftover coin purchases, while a successful
 * purchase grants its reward in PlayerPrefs. The object survives scene loads, so these handlers
 * stay subscribed across scenes.
 */
using UnityEngine;
using System.Collections.Generic;
using OnePF;
using UnityEngine.SceneManagement;

public class InAppBtn : MonoBehaviour
{

	/// <summary>
	/// Set only by the billing callbacks. It is false until billingSupportedEvent fires, and false
	/// again after billingNotSupportedEvent.
	/// </summary>
	private bool _isInitialized = false;
	private Inventory _inventory = null;
	/// <summary>
	/// Holds the status or error text written by the most recent callback.
	/// </summary>
	private string _label = string.Empty;

	private const string SKU= "sku";
	public const string SKU_10000_COINS = "buy_10000_coins";
	public const string SKU_50000_COINS = "buy_50000_coins";
	public const string SKU_100000_COINS = "buy_100000_coins";
	public const string SKU_1000000_COINS = "buy_1000000_coins";
	public const string SKU_PREMIUM_PACK = "premium_pack";
	public const string SKU_BUY_PRO = "buy_pro";
	
	void OnEnable()
	{
		OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;

	}
	
	

	
	void OnDisable()
	{
		OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;

	}

	void Awake()
	{
		// Keeps this object alive across scene loads, since some purchases load ModeSelection
		// while their handler is still running.
		DontDestroyOnLoad(gameObject);
	}

	
	// Use this for initialization
	void Start () 
	{
		// Each mapSku call maps an internal SKU to the identical Google store SKU. A new product
		// needs both a constant and a mapping here.
		OpenIAB.mapSku(SKU_10000_COINS, OpenIAB_Android.STORE_GOOGLE, SKU_10000_COINS);
		OpenIAB.mapSku(SKU_50000_COINS, OpenIAB_Android.STORE_GOOGLE, SKU_50000_COINS);
		OpenIAB.mapSku(SKU_100000_COINS, OpenIAB_Android.STORE_GOOGLE, SKU_100000_COINS);
		OpenIAB.mapSku(SKU_1000000_COINS, OpenIAB_Android.STORE_GOOGLE, SKU_1000000_COINS);
		OpenIAB.mapSku(SKU_PREMIUM_PACK, OpenIAB_Android.STORE_GOOGLE, SKU_PREMIUM_PACK);
		OpenIAB.mapSku(SKU_BUY_PRO, OpenIAB_Android.STORE_GOOGLE, SKU_BUY_PRO);

		string key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

		Options options = new Options();
		// Inventory is queried explicitly from billingSupportedEvent instead.
		options.checkInventory = false;
		options.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
		options.prefferedStoreNames = new string[] { OpenIAB_Android.STORE_GOOGLE };
		options.availableStoreNames = new string[] { OpenIAB_Android.STORE_GOOGLE };
		options.storeKeys = new Dictionary<string, string>{ {OpenIAB_Android.STORE_GOOGLE, key}};
		
		options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
		
		// The outcome of init comes back as billingSupportedEvent or billingNotSupportedEvent,
		// which set _isInitialized.
		OpenIAB.init(options);

	}

	/// <summary>
	/// productType is a SKU string such as SKU_50000_COINS. Calls made before billing is supported
	/// are dropped silently, with no callback.
	/// </summary>
	public void PurchaseCall(string productType)
	{
		if (_isInitialized)
		{
			OpenIAB.purchaseProduct(productType, string.Empty);
		}
	}

	private void billingSupportedEvent() 
	{
		_isInitialized = true;
		
		// Querying inventory on start up
		Debug.Log("billingSupportedEvent");
		// Only SKU_BUY_PRO is requested, but the success handler still looks up the premium pack
		// and coin SKUs in the returned inventory.
		OpenIAB.queryInventory(new string[]{SKU_BUY_PRO});
	}
	
	private void billingNotSupportedEvent(string error) 
	{
		_isInitialized = false;
		Debug.Log("billingNotSupportedEvent: " + error);
	}
	
	private void queryInventorySucceededEvent(Inventory inventory) 
	{
		Debug.Log("queryInventorySucceededEvent: " + inventory);
		if (inventory != null)
		{
			_label = inventory.ToString();
			_inventory = inventory;
			
			// Requested purchase
			Purchase purchase = inventory.GetPurchase(SKU_PREMIUM_PACK);
			bool purchased = purchase != null;
			Debug.Log("User " + (purchased ? "HAS" : "HAS NOT") + " purchased premium pack");
			
			// RemoveAds is rewritten on every successful query: 1 if the premium pack is found,
			// otherwise 0. A pro purchase found afterwards sets it back to 1, so owning either one
			// keeps ads off.
			if(purchased)
			{
				PlayerPrefs.SetInt("RemoveAds",1);
				PlayerPrefs.Save();
				// Requires a GameObject named "AdMob" carrying GoogleMobileAdsDemoScript in the
				// loaded scene.
				GameObject.Find("AdMob").GetComponent<GoogleMobileAdsDemoScript>().HideAdmobBanner();
			}
			else
			{
				PlayerPrefs.SetInt("RemoveAds",0);
				PlayerPrefs.Save();
			}


			Purchase proPurchase = inventory.GetPurchase(SKU_BUY_PRO);
			bool proPurchased = proPurchase != null;
			Debug.Log("User " + (proPurchased ? "HAS" : "HAS NOT") + " purchased pro");
			
			if(proPurchased)
			{
				PlayerPrefs.SetInt("RemoveAds",1);
				PlayerPrefs.Save();
				GameObject.Find("AdMob").GetComponent<GoogleMobileAdsDemoScript>().HideAdmobBanner();
			}

			Purchase coin10k = inventory.GetPurchase(SKU_10000_COINS);

			// Any coin purchase still owned is consumed so it can be bought again. No coins are
			// added on this path.
			if(coin10k != null)
			{
				OpenIAB.consumeProduct(inventory.GetPurchase(SKU_10000_COINS));
			}

			Purchase coin50k = inventory.GetPurchase(SKU_50000_COINS);
			
			if(coin50k != null)
			{
				OpenIAB.consumeProduct(inventory.GetPurchase(SKU_50000_COINS));
			}
			Purchase coin100k = inventory.GetPurchase(SKU_100000_COINS);
			
			if(coin100k != null)
			{
				OpenIAB.consumeProduct(inventory.GetPurchase(SKU_100000_COINS));
			}
			Purchase coin1000k = inventory.GetPurchase(SKU_1000000_COINS);
			
			if(coin1000k != null)
			{
				OpenIAB.consumeProduct(inventory.GetPurchase(SKU_1000000_COINS));
			}
		}
	}
	
	private void queryInventoryFailedEvent(string error)
	{
		Debug.Log("queryInventoryFailedEvent: " + error);
		_label = error;
	}
	
	private void purchaseSucceededEvent(Purchase purchase) 
	{
		Debug.Log("purchaseSucceededEvent: " + purchase);
		_label = "PURCHASED:" + purchase.ToString();

		// Coin packs add to the stored Coins and consume the purchase. SKU_10000_COINS adds 1000,
		// SKU_50000_COINS adds 5000, and SKU_100000_COINS adds 15000.
		switch (purchase.Sku)
		{
			case SKU_10000_COINS:
			PlayerPrefs.SetInt("Coins",PlayerPrefs.GetInt("Coins")+1000);
				OpenIAB.consumeProduct(purchase);
			SceneManager.LoadScene("ModeSelection");
			break;
			
			case SKU_50000_COINS:
				PlayerPrefs.SetInt("Coins",PlayerPrefs.GetInt("Coins")+5000);
			// LoadScene takes effect on the next frame, so the consume call that follows still
			// runs in this handler.
			SceneManager.LoadScene("ModeSelection");
				OpenIAB.consumeProduct(purchase);
			break;
			
			case SKU_100000_COINS:
				PlayerPrefs.SetInt("Coins",PlayerPrefs.GetInt("Coins")+15000);
				OpenIAB.consumeProduct(purchase);
			break;

			case SKU_1000000_COINS:
				OpenIAB.consumeProduct(purchase);
				break;


			// The premium pack sets only the ALL flag here. Its ad removal is applied on the next
			// successful inventory query.
			case SKU_PREMIUM_PACK:
				PlayerPrefs.SetInt("ALL",1);
				PlayerPrefs.Save();
			break;

			case SKU_BUY_PRO:
				PlayerPrefs.SetInt("RemoveAds",1);
				PlayerPrefs.Save();
				GameObject.Find("AdMob").GetComponent<GoogleMobileAdsDemoScript>().HideAdmobBanner();
			break;
			
			default:
			Debug.LogWarning("Unknown SKU: " + purchase.Sku);
			break;
		}
	}
	
	private void purchaseFailedEvent(int errorCode, string errorMessage) 
	{
		Debug.Log("purchaseFailedEvent: " + errorMessage);
		_label = "Purchase Failed: " + errorMessage;
	}
	
	/// <summary>
	/// The consume callbacks only log and record the status text. Coins have already been granted
	/// in purchaseSucceededEvent before consumption.
	/// </summary>
	private void consumePurchaseSucceededEvent(Purchase purchase) 
	{
		Debug.Log("consumePurchaseSucceededEvent: " + purchase);
		_label = "CONSUMED: " + purchase.ToString();
	}
	

	private void consumePurchaseFailedEvent(string error) 
	{
		Debug.Log("consumePurchaseFailedEvent: " + error);
		_label = "Consume Failed: " + error;
	}
}
