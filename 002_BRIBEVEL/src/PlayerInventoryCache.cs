/*
 * Keeps the player's owned items by id, plus three decks that map each item type to an equipped
 * item. Both are rebuilt from server JSON in UpdateCache and changed locally by earning, equipping
 * and upgrading. Deck slots hold the same PlayerItemInfo objects as the inventory, so a method
 * that replaces an inventory entry must also replace it in the decks that hold it. _activeDeckId
 * picks which deck the Deck property and the equipped-item getters read. Most mutators notify
 * observers through the MetagameCache base.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using SimpleJson;
using UnityEngine;
using CustomExtensions;
using Maestro;

public class PlayerInventoryCache : MetagameCache<IPlayerInventoryCacheReadonly>, IPlayerInventoryCacheReadonly
{
    private const string EMPTY_UUID = "00000000-0000-0000-0000-000000000000";
    #region DATA

    Dictionary<string, PlayerItemInfo> _inventory;
    List<Dictionary<ItemType, PlayerItemInfo>> _deck;
    ItemConfigCollection _itemConfig;
    int _activeDeckId = 0;
    #endregion

    #region Getters
    public int ActiveDeckId => _activeDeckId;
    public Dictionary<String, PlayerItemInfo> Inventory => _inventory;

    public Deck Deck
    {
        get
        {
            // Returns a new Deck over a copy of the active deck's dictionary; the PlayerItemInfo
            // values inside are the cached objects themselves.
            return new Deck(new Dictionary<ItemType, PlayerItemInfo>(_deck[_activeDeckId]), _itemConfig);    
        }
   
    }

    public IList<Dictionary<ItemType, PlayerItemInfo>> Decks
    {
        get
        {
            // Returns the live list, so changes made through it land in the cache without
            // notifying observers.
            return _deck;
        }
    }
    #endregion

    public PlayerInventoryCache(ItemConfigCollection itemConfig)
    {
        _itemConfig = itemConfig;
        _deck = new List<Dictionary<ItemType, PlayerItemInfo>>();
        // Each of the three decks starts with default entries for character, racket, grip and
        // shoes. Those four types are therefore always present, and the equipped getters below can
        // index them directly.
        for (var i = 0; i < 3; i++)
        {
            _deck.Add(new Dictionary<ItemType, PlayerItemInfo>());
            _deck[i][ItemType.CHARACTER] = new PlayerItemInfo();
            _deck[i][ItemType.RACKET] = new PlayerItemInfo();
            _deck[i][ItemType.GRIP] = new PlayerItemInfo();
            _deck[i][ItemType.SHOES] = new PlayerItemInfo();
        }
        _inventory = new Dictionary<string, PlayerItemInfo>();
    }

    public override void UpdateCache(JsonObject inventoryJson)
    {
        // Items from the reply are added or overwritten but never removed. Decks are set up after
        // the items so SetupDeck can find every id they reference.
        JsonObject inventory = inventoryJson.Get<JsonObject>("items");

        foreach(string id in inventory.Keys){
            PlayerItemInfo itemInfo = new PlayerItemInfo(inventory.Get<JsonObject>(id));
            _inventory[id] = itemInfo;
        }
        JsonArray decks = inventoryJson.Get<JsonArray>("decks");
        SetupDeck(decks);

        NotifyObservers();
    }

    public void EarnItem(string itemKey, int quantity)
    {
        bool alreadyHasItem = _inventory.ContainsKey(itemKey);
        if(alreadyHasItem)
        {
            PlayerItemInfo item = _inventory[itemKey];
            // An owned item is replaced by a new PlayerItemInfo with the copies added, keeping
            // level, equipped and new flags; for example, 3 owned plus 2 earned gives 5. Decks
            // still holding the old object with that id are pointed at the new one.
            _inventory[itemKey] = new PlayerItemInfo(itemKey, item.CopiesOwned + quantity, item.Level, item.Equipped, item.IsNew);

            ItemConfig itemConfig = _itemConfig.GetItemConfig(itemKey);
            for (int i = 0; i < 3; i++)
            {
                bool containsItem = _deck[i].ContainsKey(itemConfig.MetagameInfo.Type);
                bool isEquippedItem = containsItem && _deck[i][itemConfig.MetagameInfo.Type].ItemId == itemKey;
                if(containsItem && isEquippedItem)
                {
                    _deck[i][itemConfig.MetagameInfo.Type] = _inventory[itemKey];        
                }
            }

        }else
        {
            // A new item starts at level 0, unequipped and new. It fills the slot of its type only
            // in decks with no entry for that type, so with the four seeded types always present
            // it only fills the other types.
            PlayerItemInfo item = new PlayerItemInfo(itemKey, quantity, 0, false, true);
            item.MarkAsNewCard();
            _inventory[itemKey] = item;

            ItemConfig itemConfig = _itemConfig.GetItemConfig(itemKey);
            for (int i = 0; i < 3; i++)
            {
                if(!_deck[i].ContainsKey(itemConfig.MetagameInfo.Type))
                {
                    _deck[i][itemConfig.MetagameInfo.Type] = _inventory[itemKey];
                }
            }
        }

        NotifyObservers();
    }

    
    /// <summary>
    /// The item must be owned and deckId must be 0 to 2. The item previously in the slot is
    /// unequipped only when it is a different item.
    /// </summary>
    public void Equip(string itemKey, int deckId)
    {
        ItemConfig itemConfig = _itemConfig.GetItemConfig(itemKey);
        ItemType itemType = itemConfig.MetagameInfo.Type;

        PlayerItemInfo equippedItemInfo = null;
        PlayerItemInfo itemInfo = _inventory[itemConfig.Id];
        
        _deck[deckId].TryGetValue(itemType, out equippedItemInfo);                      
        _deck[deckId][itemType] = itemInfo;
        itemInfo.Equip();
        
        if(equippedItemInfo != null && equippedItemInfo.ItemId != itemInfo.ItemId)
        {
            equippedItemInfo.Unequip();
        }
        NotifyObservers();

    }

    /// <summary>
    /// Only changes which deck the getters read; no observers are notified.
    /// </summary>
    public void EquipDeck(int deckId)
    {
        _activeDeckId = deckId;    
    }

    public void UpgradeItem(string itemId)
    {
        ItemConfig itemConfig = _itemConfig.GetItemConfig(itemId);
        // Copies are spent for the current level before Upgrade raises it, so the cost lookup uses
        // the level being left.
        _inventory[itemId].SpendCopies(itemConfig.MetagameInfo.GetCopiesForNextLevel(_inventory[itemId].Level));
        _inventory[itemId].Upgrade();

        NotifyObservers();
    }

    public bool HasItem(string itemId)
    {        
        return _inventory.ContainsKey(itemId);
    }

    public int GetCopiesOwned(string itemId)
    {
        if(!_inventory.ContainsKey(itemId))
        {
            return 0;    
        }

        return _inventory[itemId].CopiesOwned;
    }

    public PlayerItemInfo GetPlayerItemInfo(string itemId)
    {
        // An unknown id gets a fresh default PlayerItemInfo that is not stored in the inventory.
        if(HasItem(itemId))
        {
            return _inventory[itemId];
        }

        return new PlayerItemInfo();
    }

    /// <summary>
    /// Builds a preview of the active deck from copied item infos, with the given itemInfo placed
    /// in the slot for type; the cached decks are left untouched.
    /// </summary>
    public Dictionary<ItemType, PlayerItemInfo> GetDeckWithItem(ItemType type, ItemConfig itemConfig, PlayerItemInfo itemInfo)
    {
        Dictionary<ItemType, PlayerItemInfo> deck = new Dictionary<ItemType, PlayerItemInfo>(_deck[_activeDeckId].Count);
        foreach(KeyValuePair<ItemType, PlayerItemInfo> item in _deck[_activeDeckId])
        {
            deck.Add(item.Key, new PlayerItemInfo(item.Value));
        }

        deck[type] = itemInfo;        

        return deck;
    }

    public IEnumerable<ServerItem> GetEquippedItemIds()
    {
        // Returns one ServerItem per slot, seeded default slots included.
        List<ServerItem> equippedItems = new List<ServerItem>(_deck[_activeDeckId].Count);
        foreach(KeyValuePair<ItemType, PlayerItemInfo> item in _deck[_activeDeckId])
        {
            equippedItems.Add(new ServerItem(item.Value.ItemId, item.Value.Level));
        }

        return equippedItems;
    }

    public PlayerItemInfo GetEquippedItem(ItemType type)
    {
        // Returns null when the active deck has no entry for type, while the typed getters below
        // index directly.
        PlayerItemInfo itemInfo = null;
        _deck[_activeDeckId].TryGetValue(type, out itemInfo);
        return itemInfo;
    }

    public PlayerItemInfo GetEquippedCharacter()
    {
        return _deck[_activeDeckId][ItemType.CHARACTER];
    }
    
    public PlayerItemInfo GetEquippedRacquet()
    {
        return _deck[_activeDeckId][ItemType.RACKET];
    }
    
    public PlayerItemInfo GetEquippedGrip()
    {
        return _deck[_activeDeckId][ItemType.GRIP];
    }
    
    public PlayerItemInfo GetEquippedShoes()
    {
        return _deck[_activeDeckId][ItemType.SHOES];
    }

    public int GetUpgradesAvailable()
    {
        int upgradesAvailable = 0;

        foreach(PlayerItemInfo itemInfo in _inventory.Values)
        {
            var itemConfig = _itemConfig.GetItemConfig(itemInfo.ItemId);
            if(itemConfig.IsUpgradeAvailable(itemInfo.Level, itemInfo.CopiesOwned))
            {
              upgradesAvailable++;   
            }  
        }

        return upgradesAvailable;
    }

    public int GetNewCardsCount()
    {
        int cardsCount = 0;
        foreach(PlayerItemInfo itemInfo in _inventory.Values)
        {
            if(itemInfo.IsNew)
            {
                cardsCount++;
            }
        }
        return cardsCount;
    }

    /// <summary>
    /// Each deck object is written into the deck at its position, which must be 0 to 2, and when
    /// several are marked equipped the last one becomes active. A slot whose id equals EMPTY_UUID
    /// keeps its current value; any other id must already be in the inventory. The server's
    /// racquet, shoe and exercise fields fill RACKET, SHOES and WORKOUT.
    /// </summary>
    private void SetupDeck(JsonArray decks)
    {   
        foreach (JsonObject deck in decks)
        {
            var pos = deck.Get<int>("position");
            if(deck.Get<bool>("equipped"))
            {
                 _activeDeckId =  pos;
            }

            if(deck.Get<string>("character") != EMPTY_UUID)
            {
              _deck[pos][ItemType.CHARACTER] = _inventory[deck.Get<string>("character")];
            } 

            if(deck.Get<string>("racquet") != EMPTY_UUID)
            {
                _deck[pos][ItemType.RACKET] = _inventory[deck.Get<string>("racquet")];
            }

            if(deck.Get<string>("shoe") != EMPTY_UUID)
            {
                 _deck[pos][ItemType.SHOES] = _inventory[deck.Get<string>("shoe")];
            }      

            if(deck.Get<string>("grip") != EMPTY_UUID)
            {
                 _deck[pos][ItemType.GRIP] = _inventory[deck.Get<string>("grip")];
            }    

            if(deck.Get<string>("coach") != EMPTY_UUID)
            {
                  _deck[pos][ItemType.COACH] = _inventory[deck.Get<string>("coach")];    
            }

            if(deck.Get<string>("trainer") != EMPTY_UUID)
            {
 
                  _deck[pos][ItemType.TRAINER] = _inventory[deck.Get<string>("trainer")];     
            }

            if(deck.Get<string>("exercise") != EMPTY_UUID)
            {
 
                 _deck[pos][ItemType.WORKOUT] = _inventory[deck.Get<string>("exercise")];     
            }         

            if(deck.Get<string>("string") != EMPTY_UUID)
            {
                  _deck[pos][ItemType.STRING] = _inventory[deck.Get<string>("string")];
            }  
        }

    }

    public void MarkCardAsSeen(string itemId)
    {
        _inventory[itemId].MarkAsSeen();
        NotifyObservers();
    }
}
