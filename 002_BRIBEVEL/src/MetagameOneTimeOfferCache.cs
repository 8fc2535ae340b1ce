/*
 * Holds at most one match-end offer, stamped with SafeClock time when added and valid for 1800
 * seconds afterwards. UpdateCache ignores its data and only drops an expired offer.
 * AddOneTimeOffer always replaces the current offer, logging a warning when a still-valid one is
 * overwritten.
 */
using UnityEngine;

public class MetagameOneTimeOfferCache :
  MetagameCache<IMetagameOneTimeOfferCacheReadonly>,
  IMetagameOneTimeOfferCacheReadonly
{
  
  private OneTimeOfferWrapper _offer;
  private SafeClock _safeClock;

  public MetagameOneTimeOfferCache(SafeClock clock)
  {
    _safeClock = clock;
  }

  public void ResetOffer()
  {
    _offer = null;
  }
  
  public override void UpdateCache(SimpleJson.JsonObject data)
  {
    if (_offer == null) return;
    if (!_offer.IsValid()) _offer = null;
  }
  
  public void AddOneTimeOffer(MatchEndOfferMessage data)
  {
    if (_offer != null && _offer.IsValid())
    {
      Logger.LogWarning($"Overriding valid one time offer id {_offer.Data.Id} for offer id {data.Id}");
    }
    
    _offer = new OneTimeOfferWrapper(data, _safeClock);
  }

  public MatchEndOfferMessage GetOffer()
  {
    // _offer is null after ResetOffer, before any offer arrives, or once an expired offer is
    // dropped, so HasValidOffer should be checked first.
    return _offer.Data;
  }
  
  public bool HasValidOffer()
  {
    return _offer != null && _offer.IsValid();
  }

  private class OneTimeOfferWrapper
  {
    public MatchEndOfferMessage Data;
    private SafeClock _safeClock;
    private long _receivedUnixTimeSeconds;
    
    public OneTimeOfferWrapper(MatchEndOfferMessage data, SafeClock safeClock)
    {
      Data = data;
      _safeClock = safeClock;
      _receivedUnixTimeSeconds = safeClock.Now();
    }

    public bool IsValid()
    {
      // An offer received at 1000 stays valid while Now() is below 2800.
      return _safeClock.Now() - _receivedUnixTimeSeconds < 1800; // 30 mins
    }
  }
}
