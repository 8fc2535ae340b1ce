/*
 * Observable read-only inventory: owned items keyed by id, the active deck and all decks, and
 * per-type equipped items.
 */
using System.Collections.Generic;

public interface IPlayerInventoryCacheReadonly : IMetagameCacheDelegate<IPlayerInventoryCacheReadonly>
{
    Dictionary<string, PlayerItemInfo> Inventory { get; }
    int ActiveDeckId { get; }
    Deck Deck { get; }
    IList<Dictionary<ItemType, PlayerItemInfo>> Decks { get; }

    bool HasItem(string itemId);
    int GetCopiesOwned(string itemId);
    PlayerItemInfo GetPlayerItemInfo(string itemId);
    /// <summary>
    /// Takes a type, config and item info and returns a deck keyed by ItemType containing that
    /// item.
    /// </summary>
    Dictionary<ItemType, PlayerItemInfo> GetDeckWithItem(ItemType type, ItemConfig itemConfig, PlayerItemInfo itemInfo);
    /// <summary>
    /// Equipped items come back as ServerItem values, the same type the raw player deck cheat event
    /// carries.
    /// </summary>
    IEnumerable<ServerItem> GetEquippedItemIds();
    PlayerItemInfo GetEquippedItem(ItemType type);
    PlayerItemInfo GetEquippedCharacter();
    PlayerItemInfo GetEquippedRacquet();
    PlayerItemInfo GetEquippedGrip();
    PlayerItemInfo GetEquippedShoes();

    /// <summary>
    /// Both counters return plain ints for badge-style totals of upgrades and new cards.
    /// </summary>
    int GetUpgradesAvailable();
    int GetNewCardsCount();
}
