/*
 * Plain data for a battle log. BattleLogEntry holds one match's team names, scores, trophies,
 * decks, rewards, replay URL, creation time, gameplay version, replay validity and forfeit flag.
 * BattleLogPlayer holds one player's summary and deck, and BattleLogItem pairs an item id with its
 * level.
 */
using System.Collections.Generic;

public struct BattleLogPlayer {
    public string id;
    public int tourNumber;
    public string name;
    public int trophies;
    public List<BattleLogItem> deck;
    public int coinsReward;
    public int trophiesReward;
}

public struct BattleLogItem {
    public string id;
    public int level;
}

public struct BattleLogEntry {
    public string matchReplayUrl;
    public int tourNumber;
    public bool victory;
    public int playerTeamScore;
    public int opponentTeamScore;
    public string playerTeamName;
    public string opponentTeamName;
    public int playerTeamTrophies;
    public int opponentTeamTrophies;
    public IList<BattleLogItem> playerDeck;
    public IList<BattleLogItem> opponentDeck;
    public int matchCoinsReward;
    public int matchTrophiesReward;
    public string createdAt;
    public string gameplayVersion;
    public bool isValidReplay;
    public bool isForfeit;
}
