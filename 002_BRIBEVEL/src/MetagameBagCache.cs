/*
 * Keeps the player's match, victory and free bags, rebuilt from a server JSON object, together
 * with a first-in-first-out queue of pending match chests, and answers timing and state questions
 * against a SafeClock. UpdateCache replaces all three arrays and the queue, then notifies
 * observers. StartUnlockingBag, CollectedPrize, CollectedVictoryBag, CollectedFreeBag and
 * AddBagAtIndex also notify. The pending-queue methods, MarkBagNotNew and IncrementVictories
 * change state without notifying. Methods taking an index address a slot in the match bag array,
 * and the arrays stay null until UpdateCache has run.
 */
using CustomExtensions;
using System.Collections.Generic;
using UnityEngine.Assertions;

public class MetagameBagCache :
  MetagameCache<IMetagameBagCacheReadonly>,
  IMetagameBagCacheReadonly
{
  private MetagameMatchBag[] _matchBags;
  private MetagameVictoryBag[] _victoryBags;
  private MetagameFreeBag[] _freeBags;
  /// <summary>
  /// Created in the constructor, so unlike the bag arrays it is never null; pending chests are
  /// opened strictly in arrival order.
  /// </summary>
  private Queue<MetagameMatchBag> _pendingChests;

  private MetagameBagsConfig _bagsConfig;
  private SafeClock _safeClock;

  public MetagameBagCache(MetagameBagsConfig bagsConfig, SafeClock safeClock)
  {
    this._bagsConfig = bagsConfig;
    this._safeClock = safeClock;
    this._pendingChests = new Queue<MetagameMatchBag>();
  }

  public MetagameMatchBag[] MatchBags { get { return this._matchBags; } }

  public override void UpdateCache(SimpleJson.JsonObject chests)
  {
    SimpleJson.JsonArray matchChests = chests.Get<SimpleJson.JsonArray>("matchChests");
    _matchBags = new MetagameMatchBag[matchChests.Count];

    SimpleJson.JsonArray victoryChests = chests.Get<SimpleJson.JsonArray>("victoryChests");
    _victoryBags = new MetagameVictoryBag[victoryChests.Count];

    SimpleJson.JsonArray freeChests = chests.Get<SimpleJson.JsonArray>("freeChests");
    _freeBags = new MetagameFreeBag[freeChests.Count];

    // Pending chests are optional in the payload: a missing key becomes an empty array, so the
    // queue simply ends up empty.
    SimpleJson.JsonArray receivedPendingChests = chests.GetWithDefault<SimpleJson.JsonArray>("pendingChests", new SimpleJson.JsonArray());
    _pendingChests.Clear();

    for (int i = 0; i < matchChests.Count; i++)
    {
      SimpleJson.JsonObject chest = (SimpleJson.JsonObject)matchChests[i];
      // Each match bag is given its array position, the same index the slot-based methods below
      // use.
      _matchBags[i] = new MetagameMatchBag(i, chest);
    }

    for (int i = 0; i < victoryChests.Count; i++)
    {
      SimpleJson.JsonObject chest = (SimpleJson.JsonObject)victoryChests[i];
      // Every victory bag receives the same VictoriesToUnlock value from the single victory bag
      // config.
      _victoryBags[i] = new MetagameVictoryBag(this._bagsConfig.GetVictoryBagConfig().VictoriesToUnlock, chest);
    }

    for (int i = 0; i < freeChests.Count; i++)
    {
      SimpleJson.JsonObject chest = (SimpleJson.JsonObject)freeChests[i];
      _freeBags[i] = new MetagameFreeBag(chest);
    }

    for (int i = 0; i < receivedPendingChests.Count; i++)
    {
      SimpleJson.JsonObject chest = (SimpleJson.JsonObject)receivedPendingChests[i];
      // Here i is the position in the received pending array, not a slot in the match bag array.
      _pendingChests.Enqueue(new MetagameMatchBag(i, chest));
    }

    // Observers are notified only after all arrays and the queue have been rebuilt.
    NotifyObservers();
  }

  public void UpdatePendingChests(SimpleJson.JsonArray pendingChests)
  {
    // Replaces the queue wholesale from the given array and, unlike UpdateCache, notifies no
    // observers.
    this._pendingChests.Clear();

    for (int i = 0; i < pendingChests.Count; i++)
    {
      SimpleJson.JsonObject chest = (SimpleJson.JsonObject)pendingChests[i];
      this._pendingChests.Enqueue(new MetagameMatchBag(i, chest));
    }
  }

  public void InsertPendingChest(MetagameMatchBag pendingChest)
  {
    this._pendingChests.Enqueue(pendingChest);
  }

  public void OpenNextPendingBag(System.Action<MetagameMatchBag> openCallback)
  {
    // On an empty queue nothing is dequeued and the callback is never invoked.
    if (this._pendingChests.Count > 0)
    {
      openCallback(this._pendingChests.Dequeue());
    }
  }

  public bool HasPendingChest()
  {
    return this._pendingChests.Count > 0;
  }

  public string PeekNextPendingChestType()
  {
    // Queue.Peek throws on an empty queue, so HasPendingChest must be true before calling this.
    return this._pendingChests.Peek().Type;
  }

  public void MarkBagNotNew(int index)
  {
    this._matchBags[index].SetIsNew(false);
  }

  public void StartUnlockingBag(int index)
  {
    MetagameMatchBag targetBag = this._matchBags[index];
    // The unlock time is now plus the per-type SecondsToOpen; for example, now 1000 with
    // SecondsToOpen 3600 gives 4600. No check is made here for another bag already opening;
    // IsAnotherAlreadyUnlocking answers that.
    targetBag.SetOpenDateWithTimestamp(this._safeClock.Now() + this._bagsConfig.GetMatchBagConfigWithType(targetBag.Type).SecondsToOpen);
    NotifyObservers();
  }

  public void CollectedPrize(int index)
  {
    this._matchBags[index].SetEmpty(true);
    NotifyObservers();
  }

  public void CollectedVictoryBag(string nextDate)
  {
    // Resets the victory bag with the smallest UnlockAt, the same one IncrementVictories adds
    // victories to.
    MetagameVictoryBag bag = this.ClosestToOpenVictoryBag();
    bag.Victories = 0;
    bag.SetOpenDate(nextDate);
    NotifyObservers();
  }

  public void CollectedFreeBag(string nextDate)
  {
    this.ClosestToOpenFreeBag().SetOpenDate(nextDate);
    NotifyObservers();
  }

  public bool IsAlreadyUnlocking()
  {
    return GetCurrentOpeningMatchBag() != null;
  }

  public bool IsAnotherAlreadyUnlocking(int index)
  {
    // True only when some bag is opening and it is not the bag at index; with no opening bag the
    // index is -1 and IsAlreadyUnlocking is false.
    return index != this.GetCurrentOpeningMatchBagIndex() && this.IsAlreadyUnlocking();
  }

  public MetagameMatchBag GetUnlockingMatchBag()
  {
    return GetCurrentOpeningMatchBag();
  }

  public MetagameVictoryBag ClosestToOpenVictoryBag()
  {
    MetagameVictoryBag nextBag = null;
    long nextSeconds = long.MaxValue;
    foreach (MetagameVictoryBag bag in _victoryBags)
    {
      // A strict less-than keeps the earlier bag on ties; an empty array returns null.
      if (bag.UnlockAt < nextSeconds)
      {
        nextBag = bag;
        nextSeconds = bag.UnlockAt;
      }
    }
    return nextBag;
  }

  public MetagameVictoryBag FarthestToOpenVictoryBag()
  {
    MetagameVictoryBag nextBag = null;
    long nextSeconds = long.MinValue;
    foreach (MetagameVictoryBag bag in _victoryBags)
    {
      // Greater-or-equal makes ties pick the later bag, and starting from long.MinValue any bag
      // qualifies, so null comes back only for an empty array.
      if (bag.UnlockAt >= nextSeconds)
      {
        nextBag = bag;
        nextSeconds = bag.UnlockAt;
      }
    }
    return nextBag;
  }

  public MetagameFreeBag ClosestToOpenFreeBag()
  {
    MetagameFreeBag nextBag = null;
    long nextSeconds = long.MaxValue;
    foreach (MetagameFreeBag bag in _freeBags)
    {
      // Same selection as ClosestToOpenVictoryBag, over free bags.
      if (bag.UnlockAt < nextSeconds)
      {
        nextBag = bag;
        nextSeconds = bag.UnlockAt;
      }
    }
    return nextBag;
  }

  public MetagameFreeBag FarthestToOpenFreeBag()
  {
    MetagameFreeBag nextBag = null;
    long nextSeconds = long.MinValue;
    foreach (MetagameFreeBag bag in _freeBags)
    {
      if (bag.UnlockAt >= nextSeconds)
      {
        nextBag = bag;
        nextSeconds = bag.UnlockAt;
      }
    }
    return nextBag;
  }

  public int AvailableFreeChests()
  {
    int totalFree = 0;
    foreach (MetagameFreeBag bag in _freeBags)
    {
      if (bag.IsReadyToOpen(_safeClock))
      {
        totalFree++;
      }
    }
    return totalFree;
  }

  public int AvailableVictoryChests()
  {
    int totalAbles = 0;
    foreach (MetagameVictoryBag bag in _victoryBags)
    {
      if (bag.IsReadyToOpen(_safeClock))
      {
        totalAbles++;
      }
    }

    return totalAbles;
  }

  public int EmptyMatchBagSlots()
  {
    int totalEmpty = 0;
    foreach (MetagameMatchBag bag in _matchBags)
    {
      if (bag.IsEmpty)
      {
        totalEmpty++;
      }
    }

    return totalEmpty;
  }

  public bool AvailableMatchBags()
  {
    // Returns true only when at least one bag is ready to open and every bag is either ready or
    // empty: [ready, empty] gives true, [ready, opening] gives false, [empty, empty] gives false,
    // and an empty array gives false.
    bool allCollect = true;
    bool found = false;
    foreach (MetagameMatchBag bag in _matchBags)
    {
      found |= bag.GetBagState(this._safeClock) == MetagameBagState.BAG_READY_TO_OPEN;
      allCollect &= (bag.GetBagState(this._safeClock) == MetagameBagState.BAG_READY_TO_OPEN || bag.GetBagState(this._safeClock) == MetagameBagState.BAG_EMPTY);
    }

    return allCollect && found;
  }

  public bool OpenMatchBags()
  {
    bool hasOpenBags = false;
    foreach (MetagameMatchBag bag in _matchBags)
    {
      // True as soon as any bag has reached the collect state, meaning its unlock time has passed.
      hasOpenBags |= bag.GetBagState(this._safeClock) == MetagameBagState.BAG_COLLECT;
    }

    return hasOpenBags;
  }

  public long SecondsToNextMatchBagUnlock()
  {
    // Stays long.MaxValue when no bag is opening; otherwise becomes the smallest remaining time
    // among opening bags.
    long nextSeconds = long.MaxValue;

    if (IsAlreadyUnlocking())
    {
      foreach (MetagameMatchBag bag in _matchBags)
      {
        if (bag.GetBagState(this._safeClock) == MetagameBagState.BAG_OPENING)
        {
          long currSecondsToUnlock = MetagameUtil.SecondsToCollect(bag.UnlockAt, this._safeClock);
          nextSeconds = currSecondsToUnlock <= nextSeconds ? currSecondsToUnlock : nextSeconds;
        }
      }
    }

    return nextSeconds;
  }

  public MetagameVictoryBag IncrementVictories()
  {
    // A victory goes to the closest bag only while it is not yet ready to open; null means either
    // no victory bags or the closest one is already ready.
    if (_victoryBags.Length > 0)
    {
      MetagameVictoryBag bag = ClosestToOpenVictoryBag();
      if (!bag.IsReadyToOpen(this._safeClock))
      {
        bag.Victories++;
        return bag;
      }
    }

    return null;
  }

  public void AddBagAtIndex(int index, string bagType, string tourId)
  {
    // The unlock timestamp is the ZeroDate-minus-Epoch value that MetagameUtil.GetBagState reads
    // as BAG_READY_TO_OPEN for a non-empty bag.
    this._matchBags[index] = new MetagameMatchBag(index, bagType, false, true, tourId, (long)(MetagameUtil.ZeroDate - MetagameUtil.Epoch).TotalSeconds);
    NotifyObservers();
  }

  private int GetCurrentOpeningMatchBagIndex()
  {
    int openingBagIndex = -1;

    // Finds the first bag in array order that is opening, or -1 when none is.
    for (int i = 0; i < this._matchBags.Length; i++)
    {
      if (this._matchBags[i].GetBagState(this._safeClock) == MetagameBagState.BAG_OPENING)
      {
        openingBagIndex = i;
        break;
      }
    }

    return openingBagIndex;
  }

  private MetagameMatchBag GetCurrentOpeningMatchBag()
  {
    MetagameMatchBag openingBag = null;

    int openingIndex = this.GetCurrentOpeningMatchBagIndex();
    if (openingIndex >= 0)
    {
      openingBag = this._matchBags[openingIndex];
    }

    return openingBag;
  }
}
