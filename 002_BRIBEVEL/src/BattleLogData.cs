/*
 * Holds one battle-log row in the form the log screen uses. BattleLogViewController builds one per
 * server entry, copying every field except the two decks, which it turns into per-type card info.
 * BattleLogView then reads these fields to fill one cell.
 */
using System.Collections.Generic;

public struct BattleLogData
{
	public string matchReplayUrl;
	public int tourNumber;
	public bool victory;
	public bool isForfeit;
	public int playerTeamScore;
	public int opponentTeamScore;
	public string playerTeamName;
	public string opponentTeamName;
	public int playerTeamTrophies;
	public int opponentTeamTrophies;
	/// <summary>
	/// Keyed by item type, with one card per type. The dictionary is a reference inside a struct,
	/// so a copied BattleLogData shares the same dictionary.
	/// </summary>
	public IDictionary<ItemType, BattleLogItemUsedInfo> playerDeck;
	public IDictionary<ItemType, BattleLogItemUsedInfo> opponentDeck;
	public int matchCoinsReward;
	public int matchTrophiesReward;
	/// <summary>
	/// Kept as text; BattleLogView parses it with DateTime.Parse to work out the elapsed time.
	/// </summary>
	public string createdAt;
	/// <summary>
	/// Compared with Application.version, and the replay button is shown only on an exact match.
	/// </summary>
	public string gameplayVersion;
	public bool isValidReplay;

	public BattleLogData ( string matchReplayUrl, int tourNumber, bool victory, bool isForfeit, int playerTeamScore, 
	                       int opponentTeamScore, string playerTeamName, string opponentTeamName, 
	                       int playerTeamTrophies, int opponentTeamTrophies, IDictionary<ItemType, BattleLogItemUsedInfo> playerDeck, 
	                       IDictionary<ItemType, BattleLogItemUsedInfo> opponentDeck, int matchCoinsReward, int matchTrophiesReward, 
	                       string createdAt, string gameplayVersion, bool isValidReplay)
	{
		this.matchReplayUrl = matchReplayUrl;
		this.tourNumber = tourNumber;
		this.victory = victory;
		this.isForfeit = isForfeit;
		this.playerTeamScore = playerTeamScore;
		this.opponentTeamScore = opponentTeamScore;
		this.playerTeamName = playerTeamName;
		this.opponentTeamName = opponentTeamName;
		this.playerTeamTrophies = playerTeamTrophies;
		this.opponentTeamTrophies = opponentTeamTrophies;
		this.playerDeck = playerDeck;
		this.opponentDeck = opponentDeck;
		this.matchCoinsReward = matchCoinsReward;
		this.matchTrophiesReward = matchTrophiesReward;
		this.createdAt = createdAt;
		this.gameplayVersion = gameplayVersion;
		this.isValidReplay = isValidReplay;
	}
}
