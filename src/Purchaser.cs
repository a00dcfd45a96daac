using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class Purchaser : MonoBehaviour, IStoreListener
{
	public GameObject loadingScreen;
	public MenuSceneScript menuScript;

	static IStoreController m_StoreController;          // The Unity Purchasing system.
	static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

	private void Start()
	{
		// Registers this instance with the menu before anything else, so the menu can start
		// purchases even while the store is still initialising.
		menuScript.purchaseScript = this;

		// The store controller is static, so purchasing is set up once per app run even if this
		// menu object is created again.
		if (m_StoreController == null)
		{
			InitializePurchasing();
		}
	}

	public void InitializePurchasing()
	{
		// If we have already connected to Purchasing ...
		if (IsInitialized())
		{
			// ... we are done here.
			return;
		}

		// Create a builder, first passing in a suite of Unity provided stores.
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		// Each non-null pack becomes a consumable product keyed by its Unity IAP id, mapped to its
		// Google Play and Apple store ids.
		for (int i = 0, length = PlayerData.batteryPacks.Length; i < length; i++)
		{
			BatteryPack currentPack = PlayerData.batteryPacks[i];

			if (currentPack == null)
			{
				Debug.Log("currentPack null");
				continue;
			}

			builder.AddProduct(currentPack.productIDUnityIAP, ProductType.Consumable, new IDs
			{
            	{ currentPack.productIDGooglePlay, "GooglePlay" },
            	{ currentPack.productIDApple, "AppleAppStore" }
        	});
		}

		// Initialisation is asynchronous; OnInitialized or OnInitializeFailed is called later, and
		// until then BuyProductID and RestorePurchases only log and return.
		UnityPurchasing.Initialize(this, builder);
		
	}


	private bool IsInitialized()
	{
		// Only say we are initialized if both the Purchasing references are set.
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}


	public void BuyProductID(string productId)
	{
		// If Purchasing has been initialized ...
		if (IsInitialized())
		{
			// ... look up the Product reference with the general product identifier and the Purchasing 
			// system's products collection.
			Product product = m_StoreController.products.WithID(productId);

			// If the look up found a product for this device's store and that product is ready to be sold ... 
			if (product != null && product.availableToPurchase)
			{
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
				// The loading screen is shown here and hidden again only in ProcessPurchase or
				// OnPurchaseFailed, so both paths must keep hiding it.
				if(loadingScreen != null)
					loadingScreen.SetActive(true);
				
				m_StoreController.InitiatePurchase(product);
			}
			// Otherwise ...
			else
			{
				// ... report the product look-up failure situation  
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		// Otherwise ...
		else
		{
			// ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initialization.
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}


	public void RestorePurchases()
	{
		// If Purchasing has not yet been set up ...
		if (!IsInitialized())
		{
			// ... report the situation and stop restoring. Consider either waiting longer or retrying initialization.
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}

		// If we are running on an Apple device ... 
		if (Application.platform == RuntimePlatform.IPhonePlayer || 
			Application.platform == RuntimePlatform.OSXPlayer)
		{
			// ... begin restoring purchases
			Debug.Log("RestorePurchases started ...");

			// Fetch the Apple store-specific subsystem.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			apple.RestoreTransactions((result) => {
				// The first phase of restoration. If no more responses are received on ProcessPurchase then 
				// no purchases are available to be restored.
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		// Otherwise ...
		else
		{
			// We are not running on an Apple device. No work is necessary to restore purchases.
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}



	//  
	// --- IStoreListener
	//

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		// Purchasing has succeeded initializing. Collect our Purchasing references.
		Debug.Log("OnInitialized: PASS");

		// Overall Purchasing system, configured with products for this application.
		m_StoreController = controller;
		// Store specific subsystem, for accessing device-specific store features.
		m_StoreExtensionProvider = extensions;
	}


	public void OnInitializeFailed(InitializationFailureReason error)
	{
		// Purchasing set-up has not succeeded. Check error for reason.
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}


	/// <summary>
	/// Matches the store's product id to a battery pack with an exact ordinal comparison, checks
	/// the receipt, and grants the batteries only when the check passes.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		Debug.Log("ProcessPurchase");

		BatteryPack purchasedBattery = null;
		for (int i = 0, length = PlayerData.batteryPacks.Length; i < length; i++)
		{
			BatteryPack pack = PlayerData.batteryPacks[i];

			// An unmatched id leaves purchasedBattery null: nothing is granted, yet the purchase
			// is still reported Complete below.
			if (String.Equals(args.purchasedProduct.definition.id, pack.productIDUnityIAP, StringComparison.Ordinal))
			{
				purchasedBattery = pack;
				break;
			}
		}

		if (purchasedBattery != null)
		{
			bool validPurchase = false;

			// The editor has no real store receipt, so purchases made in the editor are always
			// accepted.
			if (Application.isEditor)
			{
				validPurchase = true;
			}
			else
			{
				// Local validation is available for GooglePlay, Apple, and Unity stores
                // You still need to perform server side validation for Apple and Unity
				var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);
				// Validate throws on a malformed or foreign receipt; the catch treats any
				// exception as an invalid purchase.
				try
				{
					// On Google Play, result will have a single product Id.
					// On Apple stores, receipts contain multiple products.
					IPurchaseReceipt[] result = validator.Validate(args.purchasedProduct.receipt);
					// For informational purposes, we list the receipt(s)
					Debug.Log("Receipt looks to be valid. Contents:");
					Mixpanel.SendEvent("Receipt Validation 0 passed", new Dictionary<string, object> { { "Product ", purchasedBattery.productIDUnityIAP } });

					foreach (IPurchaseReceipt productReceipt in result)
					{
						Debug.Log(productReceipt.productID);
						Debug.Log(productReceipt.purchaseDate);
						Debug.Log(productReceipt.transactionID);
						// A receipt can list several products; it counts as valid if any entry
						// matches one of the pack's three ids, ignoring case.
						if (String.Equals(productReceipt.productID, purchasedBattery.productIDUnityIAP, StringComparison.CurrentCultureIgnoreCase) || String.Equals(productReceipt.productID, purchasedBattery.productIDGooglePlay, StringComparison.CurrentCultureIgnoreCase) ||
							String.Equals(productReceipt.productID, purchasedBattery.productIDApple, StringComparison.CurrentCultureIgnoreCase))
						{
							Debug.Log("Receipt validated");
							Mixpanel.SendEvent("Receipt Validation 1 passed", new Dictionary<string, object> { { "Product ", purchasedBattery.productIDUnityIAP } });
							validPurchase = true;
						}
					}


				}
				catch (Exception e)
				{
					Debug.LogFormat("Validation of receipt for product {0} fails with error {1}"
					               , purchasedBattery.productIDUnityIAP, e.ToString());
					Mixpanel.SendEvent("Validation of receipt failed", new Dictionary<string, object> { { "Error", e.ToString() } });
					validPurchase = false;
				}
			}

			// The rewards are granted inside this method because returning Complete tells the
			// store the purchase is finished and will not be delivered again.
			if (validPurchase)
			{

				Mixpanel.SetProfilePurchase(purchasedBattery.priceMoney, purchasedBattery.productIDUnityIAP);

				MenuSceneScript.newBattery = true;
				// Points go up by the pack's batteryAmount before the header and shop are rebuilt,
				// so both show the new total.
				PlayerData.IncrementPoints(purchasedBattery.batteryAmount);

	            menuScript.PopulateHeader();
	            WebCommunication.instance.SendStats();

	            //unlock any items  
	            menuScript.PopulateShopWindow();
			}

			
		}
		


		// Runs on every outcome, matched or not and valid or not, so the loading screen shown in
		// BuyProductID is always cleared.
		if(loadingScreen != null)
			loadingScreen.SetActive(false);

		// Indicate we have handled this purchase, we will not be informed of it again.
		return PurchaseProcessingResult.Complete;
	}


	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
		// this reason with the user to guide their troubleshooting actions.
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
		// Uses definition.id (the Unity IAP id) in the event, while the log line above uses the
		// store-specific id.
		Mixpanel.SendEvent("Purchase failed", new Dictionary<string, object> { { "Error", failureReason}, {"Product", product.definition.id } });
		if(loadingScreen != null)
			loadingScreen.SetActive(false);
	}
}
