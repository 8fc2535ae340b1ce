using System;
using System.Collections.Generic;
using System.Linq;
using BRIBEVEL;
using BRIBEVEL.Modules.IAPModule;
using Debug = UnityEngine.Debug;
using PlayerPrefs = UnityEngine.PlayerPrefs;

namespace BRIBEVEL.Modules
{
    /// <summary>
    /// Static facade over the Android billing binding; most calls need Initialize first and
    /// otherwise return a default.
    /// </summary>
    public class Iap
    {
        public class IapEvent
        {
            /// <summary>
            /// Indicates whether the task was successful
            /// </summary>
            public bool Success;

            /// <summary>
            /// Provides error messages in cases of failure
            /// </summary>
            public string ErrorMessage;

            public IapEvent(bool success = false, string errorMessage = null)
            {
                Success = success;
                ErrorMessage = errorMessage;
            }
        }

        public class ProductEvent : IapEvent
        {
            /// <summary>
            /// Used to identify the item across platforms
            /// </summary>
            public string ProductSku;

            public ProductEvent() : base() { }
        }


        /// <summary>
        /// Logs an error on every read while uninitialized, so each guarded call that bails out
        /// leaves a log line.
        /// </summary>
        private static bool notInitialized {
            get
            {
                if (!Initialized)
                {
                    Debug.LogError("Iap: You must call Initialize before using the Iap class");
                }

                return !Initialized;
            }
        }

        /// <summary>
        /// Callback used when a consume request finishes
        /// </summary>
        public static event Action<ProductEvent> ConsumeEvent;

        #region Init

        /// <summary>
        /// Indicates whether this module has been initialized before
        /// </summary>
        public static bool Initialized { get; private set; }

        /// <summary>
        /// Initializes this module
        /// </summary>
        /// <param name="itemIds">A collection of all the items that the game has on the Android store</param>
        /// <param name="nonConsumablesProductList">A collection of Item Ids representing non-consumable items (no effect on Android, to be removed)</param>
        /// <param name="payload">A collection of key-values to be used in each transaction as payload</param>
        public static void Initialize(IEnumerable<string> itemIds, IDictionary<string, string> payload = null, IEnumerable<string> nonConsumablesProductList = null)
        {
            // A repeated call returns at once and ignores its new item list and payload.
            if (Initialized)
            {
                return;
            }

            AndroidBillingBinding.OnConsumeFinished += delegate (string productId, bool success) {
                if (ConsumeEvent == null) return;
                ProductEvent e = new ProductEvent();
                e.Success = success;
                e.ProductSku = productId;
                ConsumeEvent(e);
            };
            AndroidBillingBinding.OnProductsUpdateFinished += delegate (bool success) {
                if (ProductsUpdateEvent == null) return;
                ProductsUpdateEvent(new IapEvent(success));
            };
            AndroidBillingBinding.OnPurchaseFinished += delegate (AndroidBillingBinding.PurchaseInfo info, AndroidBillingBinding.PurchaseResult result) {
                if (PurchaseEvent == null) return;

                Transaction t = new Transaction();

                // Any result other than SUCCESS, including user cancellation, counts as a failure.
                t.Success = result == AndroidBillingBinding.PurchaseResult.SUCCESS;

                // Info can be null on failure; the transaction then keeps default values and a
                // null SKU.
                if (info != null)
                {
                    t.ProductSku = info.Sku;
                    // Always 1, because Buy rejects any other quantity.
                    t.Quantity = 1;
                    t.Id = info.OrderId;
                    t.IsSubscription = info.IsSubscription;
                    t.SubscriptionExpiration = info.SubscriptionExpiration;
                }

                if (!t.Success)
                {
                    t.ErrorMessage = result.ToString();
                    // Cancellation is kept apart from other failures so callers can skip an error
                    // message for it.
                    if (result == AndroidBillingBinding.PurchaseResult.USER_CANCELED)
                        t.Error = TransactionError.Cancel;
                    else
                    {
                        t.Error = TransactionError.Fail;
                    }
                    Debug.LogError("IAP error: " + "Puchase failed with error " + result);
                }
                PurchaseEvent(t);
            };
            // A cancelled product arrives through the same PurchaseEvent as a normal result, with
            // Cancel as the error.
            AndroidBillingBinding.OnCancelProduct += delegate (string productId) {
                if (PurchaseEvent == null) return;
                Transaction t = new Transaction();
                {
                    t.Error = TransactionError.Cancel;
                    t.Success = false;
                    t.ProductSku = productId;
                }
                PurchaseEvent(t);
            };
            AndroidBillingBinding.OnPurchasesUpdateFinished += delegate (bool success) {
                if (ItemUpdateEvent == null) return;
                ItemUpdateEvent(new IapEvent(success));
            };
            AndroidBillingBinding.OnSubscriptionUpdated += delegate (AndroidBillingBinding.SubscriptionInfo subscriptionInfo) {
                if (SubscriptionUpdateEvent == null) return;
                SubscriptionEvent e = new SubscriptionEvent(subscriptionInfo.Sku, subscriptionInfo.Expiration);
                SubscriptionUpdateEvent(e);
            };
            AndroidBillingBinding.OnBillingStarted += delegate (bool success) {
                if (InitializedEvent == null) return;
                IapEvent e = new IapEvent();
                e.Success = success;
                InitializedEvent(e);
            };

            // Throws before the binding starts; at this point the delegates are already attached
            // and Initialized stays false.
            if (string.IsNullOrEmpty(IapData.Data.AndroidPublicKey)) {
                throw new Exception("IAP Error: Android Public Key must be defined in the IAP Data");
            }

            // The same list is passed twice, so every id is given for both argument slots.
            AndroidBillingBinding.Initialize(IapData.Data.AndroidPublicKey, itemIds, itemIds);

            SetPayload(payload);
            // Keeps the binding's player id in step with later logins; this subscription happens
            // only once because of the guard above.
            PlayerProfile.PlayerIdChanged += () => UpdatePlayerId();

            // if we already have at the start a valid playerId, for sure due
            // a previous login, then update the binding's playerId
            if (!string.IsNullOrEmpty(PlayerProfile.PlayerId))
            {
                UpdatePlayerId();
            }

            Initialized = true;
        }

        private static void UpdatePlayerId()
        {
            AndroidBillingBinding.SetPlayerId(PlayerProfile.PlayerId);
        }

        #endregion


        #region Subscription

        /// <summary>
        /// Update to obtain the status of all subscriptions
        /// </summary>
        public static void UpdateSubscription()
        {
            // Uses the same native update as UpdateItems, but skips the initialization check.
            AndroidBillingBinding.UpdatePurchases();
        }
        #endregion Subscriptions

        #region Purchase

        /// <summary>
        /// Indicates whether this app can use the IAP functionality (billing client not available if this value is false)
        /// </summary>
        public static bool CanMakePayments {
            get {
                if (notInitialized) return false;
                return AndroidBillingBinding.IsBillingIsAvailable();
            }
        }

        /// <summary>
        /// Buys an item using the IAP functionality
        /// </summary>
        /// <param name="itemId">Id if the item to buy</param>
        /// <param name="quantity">It is here not used, always 1</param>
        public static void Buy(string itemId, string placement, int quantity = 1, IDictionary<string, string> analyticsParameters = null)
        {
            if (notInitialized) return;
            // Buying quantity not supported in Android.
            if (quantity != 1) {
                throw new Exception("IAP Exception: Buying in quantity is not supported in Android!");
            }

            AndroidBillingBinding.BuyProduct(itemId, placement, analyticsParameters);
        }


        /// <summary>
        /// Buys a subscription using the IAP functionality
        /// </summary>
        /// <param name="itemId">Id if the item to buy</param>
        /// <param name="subscriptionIdsToReplace">Previous subscriptions Id to replace, parameter can be null and won¡t be used</param>
        public static void BuySubscription(string itemId, string placement, string[] subscriptionIdsToReplace = null, IDictionary<string, string> analyticsParameters = null)
        {
            if (notInitialized) return;

            AndroidBillingBinding.BuySubscription(itemId, placement, subscriptionIdsToReplace, analyticsParameters);
        }

        #endregion

        #region Other methods


        public class ProductInfo
        {
            public string Sku;
            public string Price;
            public string Name;

            /// <summary>
            /// Expects "name;sku;price", e.g. "Gems;gems_100;$0.99" gives Name Gems, Sku gems_100,
            /// Price $0.99. Extra fields are ignored; fewer than three give null.
            /// </summary>
            public static ProductInfo DeserializeProductInfo(string productString)
            {
                if (string.IsNullOrEmpty(productString))
                {
                    Debug.LogWarning("IAP: missing or invalid product information from native call");
                    return null;
                }
                string[] data = productString.Split(';');
                if (data.Count() < 3)
                {
                    Debug.LogWarning("IAP: missing parameters coming from native call");
                    return null;
                }

                return new ProductInfo() { Name = data[0], Sku = data[1], Price = data[2] };
            }
        }

        /// <summary>
        /// Sets the payload used in each transaction
        /// </summary>
        /// <param name="payload">A collection of key-values to be used as payload.</param>
        public static void SetPayload(IDictionary<string, string> payload = null)
        {
            // A null payload becomes an empty one, so any payload set before is replaced.
            if (payload == null)
                payload = new Dictionary<string, string>();

            // Values are boxed to object because that is the type the binding takes.
            AndroidBillingBinding.SetPayload(payload.ToDictionary(p => p.Key, p => (object)p.Value));
        }

        public class Transaction : ProductEvent
        {
            public string Id;
            public int Quantity;
            public TransactionError Error;
            public bool IsSubscription;
            public DateTime SubscriptionExpiration;

            public Transaction()
            {
                Error = TransactionError.None;
            }
        }

        public class SubscriptionEvent
        {
            /// <summary>
            /// Evaluated on each read, so the same event can turn inactive as time passes.
            /// </summary>
            public bool IsActive { get { return (Expiration > AppDateTime.UtcNow); } }
            public string Sku { get; private set; }
            public DateTime Expiration { get; private set; }

            public SubscriptionEvent(string sku, DateTime expiration)
            {
                Sku = sku;
                Expiration = expiration;
            }
        }

        public enum TransactionError
        {
            None,
            Cancel,
            Fail
        }

        /// <summary>
        /// Returns true if the pruduct has been bought and recovered
        /// </summary>
        public static bool HasProduct(string itemId)
        {
            return AndroidBillingBinding.GetPurchase(itemId) != null;
        }

        /// <summary>
        /// Returns the localized string of price of the item (if any)
        /// </summary>
        public static string GetItemPrice(string itemId)
        {
            // Uninitialized gives an empty string, while an unknown item gives null; callers may
            // need to handle both.
            if (notInitialized) return string.Empty;
            ProductInfo productInfo = AndroidBillingBinding.GetProduct(itemId);
            if (productInfo != null)
            {
                return productInfo.Price;
            }

            return null;
        }

        /// <summary>
        /// Gets the list of product information
        /// </summary>
        public static List<ProductInfo> GetProductsList()
        {
            if (notInitialized) return null;
            return AndroidBillingBinding.GetProductsList();
        }

        public static void ResetSubscriptionExpirations()
        {
            if (notInitialized) return;

            AndroidBillingBinding.ResetSubscriptionExpirations();
        }

        /// <summary>
        /// Updates the purchased items list
        /// </summary>
        public static void UpdateItems()
        {
            if (notInitialized) return;

            AndroidBillingBinding.UpdatePurchases();
        }

        /// <summary>
        /// Updates the Products list
        /// </summary>
        public static void UpdateProducts() {
            if (notInitialized) return;

            AndroidBillingBinding.UpdateProducts();
        }

        /// <summary>
        /// Callback used when the products have been updated
        /// </summary>
        public static event Action<IapEvent> ProductsUpdateEvent;

        /// <summary>
        /// Callback used when items list has been updated
        /// </summary>
        public static event Action<IapEvent> ItemUpdateEvent;



        private const string _keyIsPayingUser = "BRIBEVEL.Iap.IsPayingUserCache";

        /// <summary>
        /// Checks if the user has made at least one IAP
        /// </summary>
        public static bool IsPayingUser {
            // Before initialization, the answer comes only from the local cache.
            get {
                // you can cache the results for faster results
                if (!Initialized) {
                    // Checks that the key exists, not its value; the key is only ever written as
                    // 1.
                    return PlayerPrefs.HasKey(_keyIsPayingUser);
                }

                bool isPayingUser = AndroidBillingBinding.IsPayingUser();

                // Only true is stored, so once cached the flag stays set even if the binding later
                // reports false.
                if (isPayingUser)
                {
                    PlayerPrefs.SetInt(_keyIsPayingUser, 1);
                }

                return isPayingUser;
            }
        }

        public static void MarkAsPayingUser()
        {
            // Skips the native call when the user is already known to pay; before initialization
            // this reads the cache.
            if (IsPayingUser) return;

            AndroidBillingBinding.MarkAsPayingUser();
        }


        /// <summary>
        /// Callback used when the Iap module has been initialized
        /// </summary>
        public static event Action<IapEvent> InitializedEvent;

        /// <summary>
        /// Callback used when a purchase process completes
        /// </summary>
        public static event Action<Transaction> PurchaseEvent;

        /// <summary>
        /// Callback used when subscription information has been updated
        /// </summary>
        public static event Action<SubscriptionEvent> SubscriptionUpdateEvent;

        public static void ConsumeItem(string itemId)
        {
            if (notInitialized) return;

            AndroidBillingBinding.ConsumeProduct(itemId);
        }
        #endregion
    }
}
