/*
 * Wraps the Iap plugin for the store: it registers on the plugin's static events at construction
 * and turns them into a products-ready callback and purchase notifications. FetchProductsData
 * stores the callback and initializes Iap with the SKUs and player id; the initialized event then
 * requests a product update, and the Android billing binding's finished event invokes the stored
 * callback. Successful purchases are consumed, and every purchase result is passed to the
 * registered observers.
 */
using System;
using System.Collections.Generic;
using BRIBEVEL.Modules;
using BRIBEVEL.Modules.IAPModule;

public class TennisStoreKit
{
	private List<IStoreKitObserver> _observers;
	private IList<string> _skus;
	private Action _fetchProductsCallback;
	private string _publicId;
	
	public TennisStoreKit(IList<string> skus, String publicId)
	{
		_skus = skus;
		_publicId = publicId;
		_observers = new List<IStoreKitObserver>();

		// Handlers attach to static events, so this instance stays reachable and keeps reacting
		// until UnregisterCallbacks removes them.
		RegisterCallbacks();
	}

	public void FetchProductsData(Action fetchProductsCallback)
	{
		_fetchProductsCallback = fetchProductsCallback;
		
		Dictionary<string, string> instantiationParameters = new Dictionary<string, string>
		{
			{"playerId", _publicId}
		};
		
		Iap.Initialize(_skus, instantiationParameters);
	}

	public void AddObserver(IStoreKitObserver observer)
	{
		// Duplicates are allowed, so an observer added twice is notified twice; Remove takes out
		// one occurrence.
		_observers.Add(observer);
	}
	
	public void RemoveObserver(IStoreKitObserver observer)
	{
		_observers.Remove(observer);
	}

	public void BuyItemAtLocation(string sku, string location)
	{
		Iap.Buy(sku, location);
	}

	public Dictionary<string, string> GetProductsPrices()
	{
		Dictionary<string, string> pricesDictionary = new Dictionary<string, string>();

		// Keys follow _skus; a repeated SKU overwrites its earlier entry instead of throwing.
		foreach (string sku in _skus)
		{
			pricesDictionary[sku] = Iap.GetItemPrice(sku);
		}
		
		return pricesDictionary;
	}

	
//--------------- PRIVATE FUNCTIONALITY 		--------------
	
	// UnregisterCallbacks should be called before the application is shut down.
	public void UnregisterCallbacks()
	{
		Iap.InitializedEvent -= InitalizedCallback;
		Iap.ItemUpdateEvent -= ItemUpdateCallback;
		Iap.PurchaseEvent -= PurchaseEventCallback;
		Iap.SubscriptionUpdateEvent -= SubscriptionUpdateCallback;
		Iap.ConsumeEvent -= ConsumeEventCallback;
		AndroidBillingBinding.OnProductsUpdateFinished -= FinishedLoadingProductDataWithInformationAndroid;
	}
	
	private void RegisterCallbacks()
	{
		Iap.InitializedEvent += InitalizedCallback;
		Iap.ItemUpdateEvent += ItemUpdateCallback;
		Iap.PurchaseEvent += PurchaseEventCallback;
		Iap.SubscriptionUpdateEvent += SubscriptionUpdateCallback;
		Iap.ConsumeEvent += ConsumeEventCallback;

		AndroidBillingBinding.OnProductsUpdateFinished += FinishedLoadingProductDataWithInformationAndroid;
	}

	private void FinishedLoadingProductDataWithInformationAndroid(bool par)
	{
		_fetchProductsCallback.Invoke();
	}

	private void FinishedLoadingProductDataWithInformationiOS()
	{
		_fetchProductsCallback.Invoke();
	}
	
	private void InitalizedCallback(Iap.IapEvent iapEvent)
	{
		if (iapEvent.Success == true)
		{
			Logger.Log("Store Kit initialized successfully");
		}
		else
		{
			Logger.LogError("Store Kit initialized with error");
		}

		// Products are requested whether or not initialization succeeded.
		Iap.UpdateProducts();
	}

	private void SubscriptionUpdateCallback(Iap.SubscriptionEvent subsEvent)
	{
		
	}

	private void ConsumeEventCallback(Iap.ProductEvent prodEvent)
	{
		if (prodEvent.Success)
		{
			Logger.Log("ConsumeEventCallback success");
		}
		else
		{
			Logger.LogError("ConsumeEventCallback error");
		}
	}

	private void ItemUpdateCallback(Iap.IapEvent iapEvent)
	{
		if (iapEvent.Success)
		{
			Logger.Log("ItemUpdateCallback success");
		}
		else
		{
			Logger.LogError("ItemUpdateCallback error");
		}
	}
	
	private void PurchaseEventCallback(Iap.Transaction transaction)
	{
		if (transaction.Success)
		{
			Logger.Log("Purchase success");
			// Only successful purchases are consumed; failed ones still reach the observers below.
			Iap.ConsumeItem(transaction.ProductSku);
		}
		else
		{
			Logger.LogError("Purchase error");
		}
		
		NotifyObserversPurchaseEvent(transaction);
	}

	private void NotifyObserversPurchaseEvent(Iap.Transaction transaction)
	{
		// Observers must not add or remove observers inside PurchaseEventHappened, since changing
		// the list during this foreach throws InvalidOperationException.
		foreach (IStoreKitObserver observer in _observers)
		{
			observer.PurchaseEventHappened(transaction);
		}
	}
}
