/*
 * Plain data holders describe a league, its player entries, its ranking thresholds and its
 * position-based chest rewards. LeagueInfoHolder wraps the reward ranges it receives in a
 * LeagueRewardsInfo, which maps a finishing position to one LeagueRewardInfo. LeaguePlayerEntry is
 * the only mutable type: rank and earnings change in place while every other field is fixed at
 * construction.
 */
using System;
using System.Collections.Generic;
using Pitaya;

#region LeagueInfoHolder
public class LeagueInfoHolder {
	readonly int _fullLeagueSize;
	readonly int _difficulty;
	readonly float _rewardMultiplier;
	readonly string _nameKey;
	readonly string _type;
	readonly LeagueRewardsInfo _rewardsInfo;

	public int FullLeagueSize { get { return _fullLeagueSize; } }

	public int Difficulty { get { return _difficulty; } }

	public float RewardMultiplier { get { return _rewardMultiplier; } }

	/// <summary>
	/// The float product is cast to int, which truncates toward zero rather than rounding; for
	/// example, a multiplier of 1.5 gives 150.
	/// </summary>
	public int RewardMultiplierPercentage { get { return (int)(100.0f * _rewardMultiplier); } }

	public string Type { get { return _type; } }

	public string NameKey { get { return _nameKey; } }

	public LeagueRewardsInfo RewardInfos { get { return _rewardsInfo; } }

	public LeagueInfoHolder (int fullLeagueSize, int difficulty, float rewardMultiplier, string type, string nameKey, IList<LeagueRewardInfo> rewardsInfo) {
		_fullLeagueSize = fullLeagueSize;
		_rewardMultiplier = rewardMultiplier;
		_difficulty = difficulty;
		_type = type;
		_nameKey = nameKey;
		// The caller's list is stored by reference inside LeagueRewardsInfo, so later edits to
		// that list change the rewards this holder reports.
		_rewardsInfo = new LeagueRewardsInfo (rewardsInfo);
	}
}
#endregion

#region LeaguePlayerEntry
public class LeaguePlayerEntry {
	string _providerUserPicUrl;
	readonly string _publicId;
	readonly string _name;
	int _rank;
	int _earnings;
	readonly bool _isPlayer;

	public string ProviderUserPicUrl { get { return _providerUserPicUrl; } }

	public string PublicId { get { return _publicId; } }

	public string Name { get { return _name; } }

	public int Rank { get { return _rank; } }

	public int Earnings { get { return _earnings; } }

	public bool IsPlayer { get { return _isPlayer; } }

	public LeaguePlayerEntry (string publicId, string name, int rank, int earnings, bool isPlayer, string providerUserPicUrl) {
		_publicId = publicId;
		_name = name;
		_rank = rank;
		_earnings = earnings;
		_isPlayer = isPlayer;
		_providerUserPicUrl = providerUserPicUrl;
	}

	/// <summary>
	/// The amount is applied with no lower bound, so earnings can go below zero; passing a negative
	/// value adds instead.
	/// </summary>
	public void SubtractEarning (int earning) {
		_earnings -= earning;
	}

	public void AddEarning (int earning) {
		_earnings += earning;
	}

	/// <summary>
	/// Only the stored rank changes; other entries in the same ranking are not reordered or
	/// renumbered here.
	/// </summary>
	public void ChangeRank (int newRank) {
		_rank = newRank;
	}
}
#endregion

#region LeagueRanking
/// <summary>
/// As a struct, copies share the same Entries list reference, so editing an entry through one copy
/// is visible through all of them.
/// </summary>
public struct LeagueRanking {
	public int Promotion;
	public int Demotion;
	public IList<LeaguePlayerEntry> Entries;

	public LeagueRanking (int promotion, int demotion, IList<LeaguePlayerEntry> entries) {
		Promotion = promotion;
		Demotion = demotion;
		Entries = entries;
	}
}
#endregion

#region LeagueRewardInfo
public class LeagueRewardInfo {
	readonly int _start;
	readonly int _end;
	readonly string _chestsTourId;
	readonly Dictionary<string, int> _chests;

	public int Start { get { return _start; } }

	public int End { get { return _end; } }

	public string ChestTourId { get { return _chestsTourId; } }

	public Dictionary<string, int> Chests { get { return _chests; } }

	public LeagueRewardInfo (int start, int end, string chestTourId, Dictionary<string,int> chests) {
		_start = start;
		_end = end;
		_chestsTourId = chestTourId;
		_chests = chests;
	}
}
#endregion

#region LeagueRewardsInfo
public class LeagueRewardsInfo {
	readonly IList<LeagueRewardInfo> _rewardsInfo;

	public LeagueRewardsInfo (IList<LeagueRewardInfo> infos) {
		_rewardsInfo = infos;
	}

	/// <summary>
	/// Each range is checked with inclusive bounds, and the last matching range in list order wins.
	/// A position that matches no range falls back to the first entry, and an empty list fails at
	/// the index-0 read. Example: with ranges 1–3 and 4–10, position 5 returns the second range and
	/// position 20 returns the first.
	/// </summary>
	public LeagueRewardInfo GetPositionsReward (int position) {
		LeagueRewardInfo reward = _rewardsInfo [0];

		for (int i = 0; i < _rewardsInfo.Count; ++i) {
			if (_rewardsInfo [i].Start <= position && position <= _rewardsInfo [i].End) {
				reward = _rewardsInfo [i];
			}
		}

		return reward;
	}
}
#endregion


#region PlayerLeagueInfo
public struct PlayerLeagueInfo {
	string _type;
	string _nameKey;
	long _validUntilUnixTime;

	public string Type { get { return _type; } }

	public string NameKey { get { return _nameKey; } }

	public long ValidUntilUnixTimeSeconds { get { return _validUntilUnixTime; } }

	public PlayerLeagueInfo (string type, string nameKey, long validUntilUnixTime) {
		_type = type;
		_nameKey = nameKey;
		_validUntilUnixTime = validUntilUnixTime;
	}
}
#endregion
