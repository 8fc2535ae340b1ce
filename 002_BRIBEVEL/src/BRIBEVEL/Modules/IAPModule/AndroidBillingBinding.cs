/*
 * Wraps a Java billing class so the game can buy, consume and query products and subscriptions
 * across several Android stores. One of the Initialize variants must run first. Each goes through
 * CommonInitialize, which names the singleton object, creates the shared Java class handle once
 * and hands the current activity to a store-specific Init call; every other static method relies
 * on that handle outside the editor. Results come back asynchronously into the public lowercase
 * instance methods as strings, mostly made of semicolon-separated fields, and are parsed into
 * PurchaseInfo, SubscriptionInfo or plain values before being raised through the static events. In
 * the editor, calls return early with null, false or no effect.
 */
namespace BRIBEVEL.Modules.IAPModule
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using BRIBEVEL;
    using static Iap;
    
    public class AndroidBillingBinding : AutoCreateManager<AndroidBillingBinding>
    {
        /// <summary>
        /// Created once by CommonInitialize; null before that and in the editor. All store calls go
        /// through this static handle.
        /// </summary>
        private static AndroidJavaObject AndroidBillingHelper;

        #region billingObject
        /// <summary>
        /// GetPurchase fills only Sku, OrderId and Token, while onPurchaseFinished also sets
        /// IsSubscription and SubscriptionExpiration.
        /// </summary>
        public class PurchaseInfo
        {
            public string Sku;
            public string OrderId;
            public string Token;
            public bool IsSubscription;
            public DateTime SubscriptionExpiration;
        }

        public class SubscriptionInfo
        {
            public string Sku;
            public string OrderId;
            public string Token;
            public DateTime Expiration;
        }

        /// <summary>
        /// onPurchaseFinished parses the result field by member name, ignoring case, so
        /// "user_canceled" maps to USER_CANCELED; renaming a member breaks that match.
        /// </summary>
        public enum PurchaseResult
        {
            SUCCESS,
            SKU_INVALID,
            FAILED,
            PRODUCT_ALREADY_OWNED,
            RECEIPT_INVALID,
            USER_CANCELED
        }

        #endregion

        #region delegates

        public static event Action<bool> OnProductsUpdateFinished;

        public static event Action<bool> OnPurchasesUpdateFinished;
        
        public static event Action<bool> OnBillingStarted;
        
        public static event Action<PurchaseInfo, PurchaseResult> OnPurchaseFinished;
        
        public static event Action<SubscriptionInfo> OnSubscriptionUpdated;
        
        public static event Action<string, bool> OnConsumeFinished; //sku (productId), wasSuccessful

        public static event Action<string> OnCancelProduct;

        public static event Action<string> OnRefundProduct;


        #endregion

        #region configuration
        /// <summary>
        /// Google Play setup: passes the key, the products and the validator whitelist as string
        /// arrays, with null lists sent as empty arrays.
        /// </summary>
        public static void Initialize(
            string googleKey, 
            IEnumerable<string> productList,
            IEnumerable<string> validatorSkuWhiteList)
        {
            CommonInitialize(productList, validatorSkuWhiteList, (unityActivity, debug) =>
            {
                // The lambda captures this method's own parameters, not the empty lists that
                // CommonInitialize substitutes, so nulls must be replaced again here.
                AndroidBillingHelper.CallStatic("Init", unityActivity, googleKey, (productList ?? new List<string>()).ToArray(), (validatorSkuWhiteList ?? new List<string>()).ToArray(), debug);
            });
        }

        public static void InitializeForAmazon(
            IEnumerable<string> productList,
            IEnumerable<string> validatorSkuWhiteList)
        {
            CommonInitialize(productList, validatorSkuWhiteList, (unityActivity, debug) =>
            {
                AndroidBillingHelper.CallStatic("InitAmazon", unityActivity, (productList ?? new List<string>()).ToArray(), (validatorSkuWhiteList ?? new List<string>()).ToArray(), debug);
            });
        }

        /// <summary>
        /// Xiaomi takes consumable and non-consumable lists in place of a whitelist;
        /// CommonInitialize gets null for the whitelist and swaps it for an empty list.
        /// </summary>
        public static void InitializeForXiaomi(
            string appId,
            string key,
            IEnumerable<string> consumablesProductList,
            IEnumerable<string> nonConsumablesProductList)
        {
            // Replaced before the lambda is built, so the captured variable already holds a list
            // and ToArray cannot be called on null.
            if (nonConsumablesProductList == null)
            {
                nonConsumablesProductList = new List<string>();
            }

            CommonInitialize(consumablesProductList, null, (unityActivity, debug) =>
            {
                AndroidBillingHelper.CallStatic("InitWithXiaomi", unityActivity, appId, key, (consumablesProductList ?? new List<string>()).ToArray(), nonConsumablesProductList.ToArray(), debug);
            });
        }

        public static void InitializeForCafeBazaar(
            string key,
            IEnumerable<string> productList,
            IEnumerable<string> validatorSkuWhiteList)
        {
            CommonInitialize(productList, validatorSkuWhiteList, (unityActivity, debug) =>
            {
                AndroidBillingHelper.CallStatic("InitWithCafeBazaar", unityActivity, key, (productList ?? new List<string>()).ToArray(), (validatorSkuWhiteList ?? new List<string>()).ToArray(), debug);
            });
        }

        /// <summary>
        /// Shared setup for every store. It returns in the editor right after naming the object, so
        /// no Java handle exists there.
        /// </summary>
        private static void CommonInitialize(
            IEnumerable<string> productList,
            IEnumerable<string> validatorSkuWhiteList,
            Action<AndroidJavaObject, bool> unityActivityAction)
        {
            Instance.name = "BRIBEVELBillingManagerBinding";
            if (UnityEngine.Application.isEditor) return;

            if(validatorSkuWhiteList == null) 
            {
                validatorSkuWhiteList = new List<string>();
            }
            if(productList == null) 
            {
                productList = new List<string>();
            }

            // The handle is created only once, so a later call to another Initialize variant
            // reuses it and just issues a second Init call.
            if (AndroidBillingHelper == null)
            {
                AndroidBillingHelper = new AndroidJavaClass("com.bribevel.libs.billing.unity.BillingWrapper");
            }

            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (var unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // debug is always false here, so every store Init receives false.
                    var debug = false;
                    unityActivityAction(unityActivity, debug);
                }
            }
        }

        /// <summary>
        /// A null payload is ignored; otherwise the dictionary is converted to a Java HashMap
        /// before the call.
        /// </summary>
        public static void SetPayload(IDictionary<string, object> payload)
        {
            if (Application.isEditor) return;
            if(payload != null)
            {
                AndroidBillingHelper.CallStatic("SetCustomPayload", payload.HashMapFromDictionary());
            }
        }
        
        /// <summary>
        /// Null or empty ids are skipped, so this method cannot send an empty player id.
        /// </summary>
        public static void SetPlayerId(string playerId)
        {
            if (Application.isEditor) return;
            if (string.IsNullOrEmpty(playerId)) return;
            AndroidBillingHelper.CallStatic("SetCustomPlayerId", playerId);
        }
        
        public static void MarkAsPayingUser()
        {
            if (UnityEngine.Application.isEditor) return;
            AndroidBillingHelper.CallStatic("MarkPayingUser");
        }
        #endregion
        
        #region public_methods

        public static bool IsBillingIsAvailable()
        {
            if (Application.isEditor) return false;
            return AndroidBillingHelper.CallStatic<bool>("IsAvailable");
        }

        public static bool IsPayingUser()
        {
            if (Application.isEditor) return false;
            return AndroidBillingHelper.CallStatic<bool>("IsPayingUser");
        }

        /// <summary>
        /// customParams stays null when no analytics parameters are given. Otherwise the values are
        /// boxed to object so the dictionary can be converted to a Java HashMap.
        /// </summary>
        public static void BuyProduct(string productId, string placement, IDictionary<string, string> customAnalyticsParameters)
        {
            if (Application.isEditor) return;
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (var unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    AndroidJavaObject customParams = null;
                    if(customAnalyticsParameters != null)
                    {
                        customParams = customAnalyticsParameters.ToDictionary(pair => pair.Key, pair => (object) pair.Value)
                            .HashMapFromDictionary();
                    }
                    AndroidBillingHelper.CallStatic("BuyProduct", unityActivity, productId, placement, customParams);
                }
            }
        }

        public static void ConsumeProduct(string productId)
        {
            if (Application.isEditor) return;
            AndroidBillingHelper.CallStatic("Consume", productId);
        }

        /// <summary>
        /// Works like BuyProduct, plus the ids of subscriptions to replace, which are passed after
        /// the custom parameters in the Java call.
        /// </summary>
        public static void BuySubscription(string productId, string placement, string[] subscriptionIdsToReplace, IDictionary<string, string> customAnalyticsParameters)
        {
            if (Application.isEditor) return;
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (var unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    AndroidJavaObject customParams = null;
                    if (customAnalyticsParameters != null)
                    {
                        customParams = customAnalyticsParameters.ToDictionary(pair => pair.Key, pair => (object) pair.Value)
                            .HashMapFromDictionary();
                    }
                    AndroidBillingHelper.CallStatic("BuySubscription", unityActivity, productId, placement, customParams, subscriptionIdsToReplace);
                }
            }
        }

        public static void ResetSubscriptionExpirations() 
        {
            if (Application.isEditor) return;
            AndroidBillingHelper.CallStatic("ResetSubscriptionExpirations");
        }
        
        public static void UpdatePurchases()
        {
            if (Application.isEditor) return;
            AndroidBillingHelper.CallStatic("UpdatePurchases");
        }
        
        /// <summary>
        /// In the editor, result stays null and is still passed to DeserializeProductInfo, so the
        /// return value depends on how that method handles null.
        /// </summary>
        public static ProductInfo GetProduct(string productId)
        {
            string result = null;
            if (!Application.isEditor)
            {
                result = AndroidBillingHelper.CallStatic<string>("GetProduct", productId);
            }
            
            return ProductInfo.DeserializeProductInfo(result);
        }
        
        /// <summary>
        /// The Java side returns all products as one string separated by '|'. Each piece is
        /// deserialized and null results are dropped. Null or empty output gives null rather than
        /// an empty list.
        /// </summary>
        public static List<ProductInfo> GetProductsList()
        {
            string result = null;

            if (!Application.isEditor)
            {
                result = AndroidBillingHelper.CallStatic<string>("GetProductsList");
            }

            if (string.IsNullOrEmpty(result)) return null;
            
            var resultStrings = result.Split('|');
            var resultList = new List<ProductInfo>();
            foreach (var s in resultStrings)
            {
                var product = ProductInfo.DeserializeProductInfo(s);
                if (product != null)
                    resultList.Add(product);
            }
            return resultList;
        }
        
        /// <summary>
        /// Reads the first three ';' fields as Sku, OrderId and Token, so "sku1;order1;tok1" gives
        /// those three values. A string with fewer fields throws IndexOutOfRangeException.
        /// </summary>
        public static PurchaseInfo GetPurchase(string productId)
        {
            string result = null;

            if (UnityEngine.Application.isEditor) return null;
            result = AndroidBillingHelper.CallStatic<string>("GetPurchase", productId);
            
            if (string.IsNullOrEmpty(result))
            {
                return null;
            }

            var stringData = result.Split(';');
            return new PurchaseInfo()
            {
                Sku = stringData[0],
                OrderId = stringData[1],
                Token = stringData[2]
            };
        }

        public static void UpdateProducts()
        {
            if (Application.isEditor) return;
            AndroidBillingHelper.CallStatic("UpdateProducts");
        }

        #endregion

        #region Callbacks

        /// <summary>
        /// The string must be "true" or "false" in any case, or bool.Parse throws.
        /// </summary>
        public void onProductsUpdateFinished(string successString)
        {
            bool success = bool.Parse(successString);
            if (OnProductsUpdateFinished != null)
                OnProductsUpdateFinished(success);
        }

        public void onPurchasesUpdateFinished(string successString)
        {
            bool success = bool.Parse(successString);
            if (OnPurchasesUpdateFinished != null)
                OnPurchasesUpdateFinished(success);
        }
        
        public void onBillingStarted(string successString)
        {
            var success = bool.Parse(successString);
            if (OnBillingStarted != null)
                OnBillingStarted(success);
        }
        
        /// <summary>
        /// Expects six ';' fields: sku, order id, token, subscription flag, expiry in epoch
        /// milliseconds and result name. For "s;o;t;false;0;success", the expiry becomes
        /// FromEpoch(0) and the result SUCCESS. Nothing is parsed when no listener is subscribed.
        /// </summary>
        public void onPurchaseFinished(string purchaseString)
        {
            if (OnPurchaseFinished == null) return;
            
            var splittedString = purchaseString.Split(';');
            var purchase = new PurchaseInfo();
            purchase.Sku = splittedString[0];
            purchase.OrderId = splittedString[1];
            purchase.Token = splittedString[2];
            purchase.IsSubscription = bool.Parse(splittedString[3]);
            purchase.SubscriptionExpiration = DateFromEpochString(splittedString[4]);
                    
            var result = (PurchaseResult)Enum.Parse(typeof(PurchaseResult), splittedString[5],true);
            OnPurchaseFinished(purchase, result);
        }
        
        /// <summary>
        /// Expects "sku;bool", so "coins;true" raises the event with "coins" and true. Parsing is
        /// skipped when nobody subscribes.
        /// </summary>
        public void onConsumeFinished(string consumeString)
        {
            if (OnConsumeFinished != null)
            {
                var resultSplit = consumeString.Split(';');
                string sku = resultSplit[0];
                bool success = bool.Parse(resultSplit[1]);
                OnConsumeFinished(sku, success);
            } 
        }

        public void onCancelProduct(string productId)
        {
            if (OnCancelProduct != null)
                OnCancelProduct(productId);
        }

        public void onRefundProduct(string productId)
        {
            if (OnRefundProduct != null)
                OnRefundProduct(productId);
        }

        /// <summary>
        /// Expects four ';' fields: sku, order id, token and expiry in epoch milliseconds. Empty
        /// input or a missing listener returns before parsing.
        /// </summary>
        public void onSubscriptionExpirationUpdated(string subscriptionExpirationUpdatedString)
        {
            if (string.IsNullOrEmpty(subscriptionExpirationUpdatedString)) return;
            if (OnSubscriptionUpdated == null) return;
            
            var splittedString = subscriptionExpirationUpdatedString.Split(';');
            var subscriptionInfo = new SubscriptionInfo();
            subscriptionInfo.Sku = splittedString[0];
            subscriptionInfo.OrderId = splittedString[1];
            subscriptionInfo.Token = splittedString[2];
            subscriptionInfo.Expiration = DateFromEpochString(splittedString[3]);
            
            OnSubscriptionUpdated(subscriptionInfo);
        }

        /// <summary>
        /// Integer division drops the millisecond part, so 1500000000999 becomes 1500000000
        /// seconds. Unparseable text logs an error and returns DateTime.MinValue instead of
        /// throwing.
        /// </summary>
        private DateTime DateFromEpochString(string epochString)
        {
            if (!long.TryParse(epochString, out var racValue))
            {
                Debug.LogError("IAP: Couldn't parse to new subscription expiration date to float!");
                return DateTime.MinValue;
            }
            return DateTimeExtensions.FromEpoch(racValue / 1000); //from milliseconds to seconds
        }

        public void onException(string error)
        {
            
        }

        #endregion
    }
}
