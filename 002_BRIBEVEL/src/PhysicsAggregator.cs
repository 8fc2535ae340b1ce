/*
 * Derives a player's physics from equipped items using each item's config at its level. The
 * CHARACTER item supplies the base values, and every other item scales them by multiplying field
 * by field. So a field value of 1 leaves that field unchanged, 1.2 raises it by 20%, and 0.5
 * halves it. There are three aggregation forms: PhysicsItemInfo from a list, PhysicsItemInfo from
 * a dictionary keyed by ItemType, and full PhysicsAttributes, which also takes the character's
 * constant physics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJson;

using CustomExtensions;
using UnityEngine;

public class PhysicsAggregator
{
  private ItemConfigCollection _itemConfigCollection;
  
  public PhysicsAggregator(ItemConfigCollection itemConfigCollection)
  {
    _itemConfigCollection = itemConfigCollection;
  }

  /// <summary>
  /// The first loop only looks for the base: it takes the first CHARACTER item and ignores any
  /// later ones. The second loop multiplies in every non-character item in list order. This relies
  /// on a CHARACTER item being present, because combining starts from its physics.
  /// </summary>
  public PhysicsItemInfo AggregatePhysicsItems(IList<ServerItem> playerItems)
  {
    PhysicsItemInfo playerPhysics = null;

    foreach (var playerItem in playerItems)
    {
      var config = _itemConfigCollection.GetItemConfig(playerItem.Id);

      if (config.MetagameInfo.Type == ItemType.CHARACTER)
      {
        playerPhysics = config.GetPhysics(playerItem.Level);
        break;
      }
    }

    foreach (var playerItem in playerItems)
    {
      var config = _itemConfigCollection.GetItemConfig(playerItem.Id);

      if (config.MetagameInfo.Type != ItemType.CHARACTER)
      {
        playerPhysics = CombineItem(playerPhysics, config.GetPhysics(playerItem.Level));
      }
    }

    return playerPhysics;
  }

  /// <summary>
  /// Indexing by ItemType.CHARACTER throws KeyNotFoundException if the deck has no character.
  /// Because the dictionary is keyed by type, there is at most one item per type.
  /// </summary>
  public PhysicsItemInfo AggregatePhysicsItems(IDictionary<ItemType, PlayerItemInfo> playerItems)
  {
    PhysicsItemInfo playerPhysics = null;

    playerPhysics = _itemConfigCollection.GetItemConfig(playerItems[ItemType.CHARACTER].ItemId).GetPhysics(playerItems[ItemType.CHARACTER].Level);

    foreach (var playerItemPair in playerItems)
    {
      if (playerItemPair.Key != ItemType.CHARACTER)
      {
        var config = _itemConfigCollection.GetItemConfig(playerItemPair.Value.ItemId);
        playerPhysics = CombineItem(playerPhysics, config.GetPhysics(playerItemPair.Value.Level));
      }
    }

    return playerPhysics;
  }

  /// <summary>
  /// The character's values are added onto fresh attributes, then each other item multiplies them.
  /// Example: character stamina 10, then an item at 1.2 gives 12, then one at 0.5 gives 6. Without
  /// a CHARACTER item, the multipliers apply to the attributes as first constructed.
  /// </summary>
  public PhysicsAttributes AggregateItems(IList<ServerItem> playerItems)
  {
    PhysicsAttributes playerAttributes = new PhysicsAttributes();

    foreach (var playerItem in playerItems)
    {
      var config = _itemConfigCollection.GetItemConfig(playerItem.Id);

      if (config.MetagameInfo.Type == ItemType.CHARACTER)
      {
        SetBasicItem(playerAttributes, config.GetPhysics(playerItem.Level), config.GetConstantPhysics());
        break;
      }
    }

    foreach (var playerItem in playerItems)
    {
      var config = _itemConfigCollection.GetItemConfig(playerItem.Id);

      if (config.MetagameInfo.Type != ItemType.CHARACTER)
      {
        CombineItem(playerAttributes, config.GetPhysics(playerItem.Level));
      }
    }

    return playerAttributes;
  }

  /// <summary>
  /// First throws InvalidOperationException if no equipped item is a character. The level is set on
  /// a newly built ServerItem, so the caller's item keeps its own level. Only the character feeds
  /// the result, with no other items applied.
  /// </summary>
  public PhysicsAttributes RawPlayerAttributes(IEnumerable<ServerItem> equippedItems)
  {
    var characterItem = equippedItems.First(item => _itemConfigCollection.GetItemConfig(item.Id).MetagameInfo.Type == ItemType.CHARACTER);
    var equalizedCharacter = new ServerItem(characterItem.Id, characterItem.Level);
    equalizedCharacter.Level = GetEqualizedCharacterLevel(equalizedCharacter);

    return AggregateItems(new[] {equalizedCharacter});
  }

  /// <summary>
  /// COMMON maps to level 1, and RARE and every other rarity map to 0.
  /// </summary>
  private int GetEqualizedCharacterLevel(ServerItem item)
  {
    int level = 0;

    switch (_itemConfigCollection.GetItemConfig(item.Id).MetagameInfo.Rarity)
    {
      case ItemRarity.COMMON:
        level = 1;
        break;
      case ItemRarity.RARE:
        level = 0;
        break;
    }

    return level;
  }

  /// <summary>
  /// Curve types are copied only when they are zero or more, and score constants only when they are
  /// above zero. So a negative or zero config value leaves the attribute's existing setting in
  /// place.
  /// </summary>
  private void SetBasicItem(PhysicsAttributes data, PhysicsItemInfo itemPhysics, ConstantPhysicsItemInfo constantPhysics)
  {
    data.Stamina         += itemPhysics.Stamina;
    data.CharacterSpeed  += itemPhysics.Speed;

    data.BackhandAttributes.Accuracy  += itemPhysics.AccuracyBackhand;
    data.BackhandAttributes.Power     += itemPhysics.PowerBackhand;
    data.ForehandAttributes.Accuracy  += itemPhysics.AccuracyForehand;
    data.ForehandAttributes.Power     += itemPhysics.PowerForehand;
    data.ServeAttributes.Accuracy     += itemPhysics.AccuracyServe;
    data.ServeAttributes.Power        += itemPhysics.PowerServe;
    data.VolleyAttributes.Accuracy    += itemPhysics.AccuracyVolley;
    data.VolleyAttributes.Power       += itemPhysics.PowerVolley;

    data.ResponseTime                 += itemPhysics.ResponseTime;
    data.RecoverTimeAttributes.MaxRecoverTime += itemPhysics.MaxRecoverTime;
    data.RecoverTimeAttributes.MinRecoverTime += itemPhysics.MinRecoverTime;
    data.MaxShotSpeed                         += constantPhysics.MaxShotSpeed;
    data.Height                               += constantPhysics.Height;
    data.Reach                                += constantPhysics.Reach;
    if (constantPhysics.ScoreByBallSpeedCurveType >= 0)
        data.BallScoreAttributes.ScoreByBallSpeedCurveType = constantPhysics.ScoreByBallSpeedCurveType;
    if (constantPhysics.ScoreByBallHeightCurveType >= 0)
        data.BallScoreAttributes.ScoreByBallHeightCurveType = constantPhysics.ScoreByBallHeightCurveType;
    if (constantPhysics.ScoreByBallDistanceCurveType >= 0)
        data.BallScoreAttributes.ScoreByBallDistanceCurveType = constantPhysics.ScoreByBallDistanceCurveType;
    if (constantPhysics.ScoreByHandicapTimeCurveType >= 0)
        data.BallScoreAttributes.ScoreByHandicapTimeCurveType = constantPhysics.ScoreByHandicapTimeCurveType;
    if (constantPhysics.ReceivingAngleScoreConstant > 0f)
        data.BallScoreAttributes.ReceivingAngleScoreConstant = constantPhysics.ReceivingAngleScoreConstant;
    if (constantPhysics.ReceivingInputScoreConstant > 0f)
        data.BallScoreAttributes.ReceivingInputScoreConstant = constantPhysics.ReceivingInputScoreConstant;
  }

  /// <summary>
  /// Only per-level physics is scaled. Shot speed, height, reach and ball-score settings come from
  /// the character alone.
  /// </summary>
  private void CombineItem(PhysicsAttributes data, PhysicsItemInfo itemPhysics)
  {
    data.Stamina         *= itemPhysics.Stamina;
    data.CharacterSpeed  *= itemPhysics.Speed;

    data.BackhandAttributes.Accuracy  *= itemPhysics.AccuracyBackhand;
    data.BackhandAttributes.Power     *= itemPhysics.PowerBackhand;
    data.ForehandAttributes.Accuracy  *= itemPhysics.AccuracyForehand;
    data.ForehandAttributes.Power     *= itemPhysics.PowerForehand;
    data.ServeAttributes.Accuracy     *= itemPhysics.AccuracyServe;
    data.ServeAttributes.Power        *= itemPhysics.PowerServe;
    data.VolleyAttributes.Accuracy    *= itemPhysics.AccuracyVolley;
    data.VolleyAttributes.Power       *= itemPhysics.PowerVolley;

    data.ResponseTime                 *= itemPhysics.ResponseTime;
    data.RecoverTimeAttributes.MaxRecoverTime *= itemPhysics.MaxRecoverTime;
    data.RecoverTimeAttributes.MinRecoverTime *= itemPhysics.MinRecoverTime;
  }

  /// <summary>
  /// Returns a new instance and leaves both inputs untouched. Arguments must follow the
  /// PhysicsItemInfo constructor order: four powers, four accuracies, then speed, stamina, response
  /// time, max and min recover time.
  /// </summary>
  private PhysicsItemInfo CombineItem(PhysicsItemInfo basePhysics, PhysicsItemInfo itemPhysics)
  {
    return new PhysicsItemInfo(basePhysics.PowerServe * itemPhysics.PowerServe,
      basePhysics.PowerBackhand * itemPhysics.PowerBackhand,
      basePhysics.PowerForehand * itemPhysics.PowerForehand,
      basePhysics.PowerVolley * itemPhysics.PowerVolley,
      basePhysics.AccuracyServe * itemPhysics.AccuracyServe,
      basePhysics.AccuracyBackhand * itemPhysics.AccuracyBackhand,
      basePhysics.AccuracyForehand * itemPhysics.AccuracyForehand,
      basePhysics.AccuracyVolley * itemPhysics.AccuracyVolley,
      basePhysics.Speed * itemPhysics.Speed,
      basePhysics.Stamina * itemPhysics.Stamina,
      basePhysics.ResponseTime * itemPhysics.ResponseTime,
      basePhysics.MaxRecoverTime * itemPhysics.MaxRecoverTime,
      basePhysics.MinRecoverTime * itemPhysics.MinRecoverTime
      );
  }
}
