/*
 * Tracks a player's owned copy of an item: how many copies, its level, whether it is equipped, and
 * its new flags. Level starts at 0, and DisplayLevel shows it one higher, so level 0 displays as
 * 1. Instances change only through the mutator methods.
 */
using UnityEngine;
using SimpleJson;

using CustomExtensions;

public class PlayerItemInfo {

  private int _copiesOwned; public int CopiesOwned { get { return _copiesOwned; } }
  private int _level;     public int Level { get { return _level; } }
  public int DisplayLevel { get { return _level + 1; } }
  private bool _equipped; public bool Equipped { get { return _equipped; } }
  private bool _isNew;    public bool IsNew { get { return _isNew; } }
  private bool _isNewCard;    public bool IsNewCard { get { return _isNewCard; } }
  
  private string _itemId; public string ItemId { get { return _itemId; } }

  public PlayerItemInfo(string itemId, int copiesOwned, int level, bool equipped, bool isNew)
  {
    Setup(itemId, copiesOwned, level, equipped, isNew);
  }
  /// <summary>
  /// Leaves ItemId null, the counts at zero and every flag false.
  /// </summary>
  public PlayerItemInfo()
  {
  }
  /// <summary>
  /// The JSON keys are id, quantity, level, equipped and new. IsNewCard is not read from JSON and
  /// starts false.
  /// </summary>
  public PlayerItemInfo(JsonObject itemJson)
  {
    string itemId = itemJson.Get<string>("id");
    int copiesOwned = itemJson.Get<int>("quantity");
    int level = itemJson.Get<int>("level");
    bool equipped = itemJson.Get<bool>("equipped");
    bool isNew = itemJson.Get<bool>("new");
    Setup(itemId, copiesOwned, level, equipped, isNew);
  }

  /// <summary>
  /// Copies everything except IsNewCard, which starts false in the copy.
  /// </summary>
  public PlayerItemInfo(PlayerItemInfo other)
  {
    Setup(other._itemId, other._copiesOwned, other._level, other._equipped, other._isNew);
  }

  public void Equip()
  {
    _equipped = true;
  }
  
  public void Unequip()
  {
    _equipped = false;
  }

  public void Upgrade()
  {
    ++_level;
  }

  /// <summary>
  /// Subtracts with no bound, so spending more copies than are owned leaves a negative count.
  /// </summary>
  public void SpendCopies(int amount)
  {
    _copiesOwned -= amount;
  }

  public void MarkAsSeen()
  {
    _isNew = false;
  }

  public void MarkAsNewCard()
  {
    _isNewCard = true;
  }

  public void MarkNotAsNewCard()
  {
    _isNewCard = false;
  }

  private void Setup(string itemId, int copiesOwned, int level, bool equipped, bool isNew)
  {
    _itemId = itemId;
    _copiesOwned = copiesOwned;
    _level = level;
    _equipped = equipped;
    _isNew = isNew;
  }
}
