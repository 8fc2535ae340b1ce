// Stand-in for the Android billing plugin's Java class com.bribevel.libs.billing.unity.BillingWrapper,
// which the project's AndroidBillingBinding reaches through AndroidJavaClass.CallStatic. Plain: the
// store answers unpaid. Billing never starts, no product has a price, nothing is owned, and every
// purchase ends cancelled. Answers go, as the plugin's do, by message to the binding's GameObject,
// one player-loop frame after the call.
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevel.libs.billing.unity {
  public static class BillingWrapper {
    // The name AndroidBillingBinding gives its GameObject so that the plugin's messages reach it.
    private const string BindingObjectName = "BRIBEVELBillingManagerBinding";

    public static void Init(object activity, string key, string[] productList, string[] validatorSkuWhiteList, bool debug) {
      Answer("onBillingStarted", "false");
    }

    public static void InitAmazon(object activity, string[] productList, string[] validatorSkuWhiteList, bool debug) {
      Answer("onBillingStarted", "false");
    }

    public static void InitWithXiaomi(object activity, string appId, string key, string[] consumables, string[] nonConsumables, bool debug) {
      Answer("onBillingStarted", "false");
    }

    public static void InitWithCafeBazaar(object activity, string key, string[] productList, string[] validatorSkuWhiteList, bool debug) {
      Answer("onBillingStarted", "false");
    }

    public static void SetCustomPayload(object payload) {
    }

    public static void SetCustomPlayerId(string playerId) {
    }

    public static void MarkPayingUser() {
    }

    public static bool IsAvailable() {
      return false;
    }

    public static bool IsPayingUser() {
      return false;
    }

    // The answer carries "sku;orderId;token;isSubscription;expirationMillis;result".
    public static void BuyProduct(object activity, string productId, string placement, object customParams) {
      Answer("onPurchaseFinished", productId + ";;;false;0;USER_CANCELED");
    }

    public static void BuySubscription(object activity, string productId, string placement, object customParams, string[] subscriptionIdsToReplace) {
      Answer("onPurchaseFinished", productId + ";;;true;0;USER_CANCELED");
    }

    // Nothing is owned, so there is nothing to consume.
    public static void Consume(string productId) {
      Answer("onConsumeFinished", productId + ";false");
    }

    public static void ResetSubscriptionExpirations() {
    }

    public static void UpdatePurchases() {
      Answer("onPurchasesUpdateFinished", "false");
    }

    public static void UpdateProducts() {
      Answer("onProductsUpdateFinished", "false");
    }

    public static string GetProduct(string productId) {
      return null;
    }

    public static string GetProductsList() {
      return null;
    }

    public static string GetPurchase(string productId) {
      return null;
    }

    private static void Answer(string method, string message) {
      Messenger.Enqueue(BindingObjectName, method, message);
    }

    // Delivers queued answers from the player loop, as the plugin's messages arrive on Unity's
    // main thread in a later frame.
    private class Messenger : MonoBehaviour {
      private static readonly object Lock = new object();
      private static readonly Queue<string[]> Pending = new Queue<string[]>();
      private static Messenger instance;

      internal static void Enqueue(string objectName, string method, string message) {
        lock (Lock) {
          Pending.Enqueue(new[] { objectName, method, message });
        }
        if (instance == null) {
          var go = new GameObject("BillingWrapper");
          DontDestroyOnLoad(go);
          instance = go.AddComponent<Messenger>();
        }
      }

      private void Update() {
        string[][] due;
        lock (Lock) {
          due = Pending.ToArray();
          Pending.Clear();
        }
        foreach (var answer in due) {
          var target = GameObject.Find(answer[0]);
          if (target != null) {
            target.SendMessage(answer[1], answer[2]);
          }
        }
      }
    }
  }
}
