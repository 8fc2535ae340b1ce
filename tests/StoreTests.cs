// A store purchase through the game's shop client (MetagameShopClient over TennisStoreKit and the
// Iap module). The game ships no store verification key, and the Iap module will not start
// without one: fetching the products throws, the purchase never reaches the store, nothing is
// paid or credited, and the Iap module logs the refused purchase as an error.
using System;
using System.Collections.Generic;
using BRIBEVEL.Modules;
using UnityEngine;
using Xunit;

[Collection("PlayerLoop")]
public class StoreTests {
  class IapWatcher : IIAPObserver {
    public readonly List<bool> States = new List<bool>();

    public void IAPTransaction(bool active) {
      States.Add(active);
    }
  }

  [Fact]
  public void WithoutTheStoreKeyAPurchaseIsNotMadeNothingIsPaidAndTheFailureIsLogged() {
    PlayerLoop.Reset();
    var errors = new List<string>();
    Application.LogCallback onLog = (condition, stackTrace, type) => {
      if (type == LogType.Error) errors.Add(condition);
    };
    Application.logMessageReceivedThreaded += onLog;
    var storeKit = new TennisStoreKit(new List<string> { "gems_pack_1" }, "player-1");
    try {
      var playerCache = new MetagamePlayerCache(new Player("store-test"));
      playerCache.SetGems(100);
      var shop = new MetagameShopClient(null, null, storeKit, playerCache, null, null, null, null, null);
      var watcher = new IapWatcher();
      shop.AddIAPObserver(watcher);

      var fetched = false;
      var error = Assert.Throws<Exception>(() => shop.FetchProductsData(() => fetched = true));
      Assert.Contains("Android Public Key", error.Message);
      Assert.False(Iap.Initialized);

      bool succeeded = false, failed = false;
      shop.BuyItemAtLocation("gems_pack_1", "Shop", pack => succeeded = true, transaction => failed = true);
      PlayerLoop.RunFrames(10, 1f / 30f);

      Assert.Contains("Iap: You must call Initialize before using the Iap class", errors);
      Assert.False(fetched);
      Assert.False(succeeded);
      Assert.Equal(100, playerCache.Gems);
      // No store answer ever comes, so neither purchase callback runs and the shop's observers
      // are told a purchase started but never that it ended.
      Assert.False(failed);
      Assert.Equal(new[] { true }, watcher.States);
    } finally {
      storeKit.UnregisterCallbacks();
      Application.logMessageReceivedThreaded -= onLog;
    }
  }
}
