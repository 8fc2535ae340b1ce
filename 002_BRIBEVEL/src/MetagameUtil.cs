/*
 * Provides static helpers for bag timing and pricing. They derive a bag's state from its emptiness
 * and unlock timestamp, format remaining seconds as short text, convert time and coins to gems,
 * and parse date strings into Unix seconds. A fixed deck order is also kept here. Timestamps are
 * Unix seconds compared with SafeClock.Now(). ZeroDate minus Epoch gives a large negative value
 * that marks a bag whose unlock has not started.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;

public class MetagameUtil
{
  public static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
  public static readonly DateTime ZeroDate = new DateTime();

  public static readonly ItemType[] DeckOrder = new ItemType[]
  {
        ItemType.CHARACTER,
        ItemType.STRING,
        ItemType.RACKET,
        ItemType.GRIP,
        ItemType.SHOES,
        ItemType.COACH,
        ItemType.TRAINER,
        ItemType.WORKOUT
  };

  public static MetagameBagState GetBagState(bool isEmpty, long timeToCollect, SafeClock clock)
  {
    // Order matters: emptiness wins, then the not-started marker means ready, then a future time
    // means opening. An unlock time of now plus 10 gives opening; now or earlier gives collect.
    if (isEmpty)
    {
      return MetagameBagState.BAG_EMPTY;
    }

    if (timeToCollect == (long)(ZeroDate - Epoch).TotalSeconds)
    {
      return MetagameBagState.BAG_READY_TO_OPEN;
    }

    if (SecondsToCollect(timeToCollect, clock) > 0)
    {
      return MetagameBagState.BAG_OPENING;
    }

    return MetagameBagState.BAG_COLLECT;
  }

  public static long SecondsToCollect(long timeToCollect, SafeClock clock)
  {
    return timeToCollect - clock.Now();
  }

  public static string PrettyStringFromSeconds(long totalSeconds)
  {
    // Splits into hours, minutes and rounded seconds. 90061 seconds is 25 hours, shown as "1d 1h";
    // 125 seconds is "2m 5s". At a day or more only days and hours show; under an hour only
    // minutes and seconds.
    float totalHours = totalSeconds / (float)3600;
    int totalHoursInt = (int)totalHours;
    float totalMinutes = (totalHours - totalHoursInt) * 60;
    int totalMinutesInt = (int)totalMinutes;
    int totalSecondsInt = Mathf.RoundToInt((totalMinutes - totalMinutesInt) * 60);

    if (totalHoursInt > 0)
    {
      if (totalHoursInt >= 24)
      {
        int totalDays = totalHoursInt / 24;
        int leftHours = totalHoursInt - (totalDays * 24);
        return string.Format("{0}d {1}h", totalDays, leftHours);
      }

      return string.Format("{0}h {1}m", totalHoursInt, totalMinutesInt);
    }

    return string.Format("{0}m {1}s", totalMinutesInt, totalSecondsInt);
  }

  /// <summary>
  /// Shows only the largest non-zero unit with seconds truncated, so 3700 gives "1h" and 59 gives
  /// "59s".
  /// </summary>
  public static string SimplePrettyStringFromSeconds(long totalSeconds)
  {
    float totalHours = totalSeconds / (float)3600;
    int totalHoursInt = (int)totalHours;
    float totalMinutes = (totalHours - totalHoursInt) * 60;
    int totalMinutesInt = (int)totalMinutes;
    int totalSecondsInt = (int)((totalMinutes - totalMinutesInt) * 60);

    if (totalHoursInt > 0)
    {
      return string.Format("{0}h", totalHoursInt);
    }
    else if (totalMinutesInt > 0)
    {
      return string.Format("{0}m", totalMinutesInt);
    }
    else
    {
      return string.Format("{0}s", totalSecondsInt);
    }
  }

  public static int SecondsToGems(long seconds)
  {
    // One gem per 300 seconds, truncated by the cast, with a floor of 1: 1000 seconds gives 3, and
    // 100 seconds or less gives 1.
    return (int)Mathf.Max(1, seconds / 300f);
  }

  public static DateTime ParseStringDate(string date)
  {
    // Requires seconds and a zone designator, and the result is adjusted to UTC.
    string format = "yyyy'-'MM'-'dd'T'HH':'mm':'ssK";
    return DateTime.ParseExact(date, format, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
  }

  public static long SecondsSinceStringDate(string strDate)
  {
    return (long)(ParseStringDate(strDate) - Epoch).TotalSeconds;
  }

  public static List<BagItemPrize> GetNewAcquiredCardsOnAddedDeck(IPlayerInventoryCacheReadonly inventoryCache, List<BagItemPrize> acquiredCards)
  {
    // Keeps prizes for items already in inventory at level 0 whose owned copies equal the prize
    // quantity, meaning every owned copy came from this prize.
    List<BagItemPrize> acciquiredListToAnimate = new List<BagItemPrize>();
    foreach (BagItemPrize acquiredItem in acquiredCards)
    {
      bool itemExists = inventoryCache.HasItem(acquiredItem.Key);
      bool isBrandNew = itemExists && inventoryCache.GetPlayerItemInfo(acquiredItem.Key).Level == 0;
      bool isOnDeckBeforeOpening = inventoryCache.GetCopiesOwned(acquiredItem.Key) == acquiredItem.Quantity;
      if (itemExists && isBrandNew && isOnDeckBeforeOpening)
      {
        acciquiredListToAnimate.Add(new BagItemPrize(acquiredItem.Key, acquiredItem.Quantity));
      }
    }

    return acciquiredListToAnimate;
  }

  public static int GetGemsAmountToForceOpen(MetagameBagState state, long unlockAt, MetagameBagConfig bagConfig, SafeClock clock)
  {
    // Opening bags are priced by the seconds left, ready bags by the full SecondsToOpen of their
    // config, and any other state costs 0.
    int gemsToForceOpen = 0;

    if (state == MetagameBagState.BAG_OPENING)
    {
      gemsToForceOpen = SecondsToGems(SecondsToCollect(unlockAt, clock));
    }
    else if (state == MetagameBagState.BAG_READY_TO_OPEN)
    {
      gemsToForceOpen = SecondsToGems(bagConfig.SecondsToOpen);
    }

    return gemsToForceOpen;
  }

  public static int CoinsToGems(IMetagamePlayerShopCacheReadonly playerShopCache, int coins)
  {
    // Rounds up: 250 coins at 100 coins per gem costs 3 gems.
    return (int)Math.Ceiling(coins / (double)playerShopCache.CoinsPerGem);
  }
}
