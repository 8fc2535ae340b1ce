/*
 * Metagame enums and plain data structs: item categories, rarity and types, bag and victory-bag
 * states, tutorial steps and order, plus config bundles, ranking cell content and rejoin info.
 */
using UnityEngine;

/// <summary>
/// Values are distinct powers of two: 1, 2, 4 and 8.
/// </summary>
public enum ItemCategory
{
    EQUIPABLEITEM = 1,
    UPGRADABLEITEM = 2,
    CONSUMABLEITEM = 4,
    REWARDABLEITEM = 8,
}

public enum ItemRarity
{
    COMMON = 0,
    RARE = 1,
    EPIC = 2,
    PRO = 3,
    LEGEND = 4,
    UNKNOWN = 5,
}

public enum ItemType
{
    CHARACTER = 0,
    RACKET = 1,
    SHOES = 2,
    GRIP = 3,
    COACH = 4,
    TRAINER = 5,
    WORKOUT = 6,
    STRING = 7,
    /// <summary>
    /// TYPE_COUNT is 8, the number of real item types declared before it.
    /// </summary>
    TYPE_COUNT = 8,
}

public enum MetagameBagState
{
    BAG_EMPTY = 0,
    BAG_READY_TO_OPEN = 1,
    BAG_OPENING = 2,
    BAG_COLLECT = 3,
}

public struct MetagameConfigCollection
{
    public MetagameTourConfig TourConfig;
    public ItemConfigCollection ItemsConfig;
    public MetagameBagsConfig BagsConfig;
    public MetagameShopConfig ShopConfig;
    public MetagameLeaguesConfig LeaguesConfig;
    public string LocalHash;
}

public enum MetagameUpgradeTutorialSteps
{
    OPEN_BAG = 0,
    UPGRADE_HOPE = 1,
    /// <summary>
    /// Alias of UPGRADE_HOPE with the same value 1, so the two names compare equal and DONE stays
    /// 2.
    /// </summary>
    ITEM_WITH_HELP_TOOLTIP = UPGRADE_HOPE,
    DONE = 2,
}

public enum MetagameVictoryBagState
{
    BAG_LOCKED = 0,
    BAG_BACKGROUND = 1,
    BAG_FILLING = 2,
    BAG_COLLECT = 3,
}

public enum MetagameWrapupTutorialSteps
{
    CHANGE_NAME = 0,
    PRESENTED_TOURS = 1,
    DONE = 2,
}

/// <summary>
/// Numbered 0 to 4, with FINISHED last.
/// </summary>
public enum Tutorials
{
    GAMEPLAY_STARTUP_TUTORIAL = 0,
    METAGAME_UPGRADE_TUTORIAL = 1,
    GAMEPLAY_MATCH_TUTORIAL = 2,
    METAGAME_WRAPUP_TUTORIAL = 3,
    FINISHED = 4,
}

public struct VictoryBagConfig
{
    public int VictoriesToUnlock;
}

public struct RankingCellContent
{
    public Sprite CellBackground;
    public Sprite NumberImage;
    public Sprite ProfileImage;
    public Color TextColor;
    public int Rank;
    public int Trophies;
    public string Name;
}

public struct RejoinMatchInfoPlayer
{
    public string publicId;
    public string tourId;
}
