/*
 * Holds the client's copy of the player's profile: currency, trophies, per-tour trophy counts, win
 * and loss totals and linked account ids. UpdateCache merges a server JSON object into the fields
 * and then notifies observers. The other mutators change fields after a match, a prize bag or a
 * direct set, and Name, SetGems, SetCoins and UpdatePlayerWithBagPrize notify observers after
 * their change. A mock subclass hides most read members behind fixed or default answers.
 */
using System;
using CustomExtensions;
using SimpleJson;
using System.Collections.Generic;

public class MetagamePlayerCache : MetagameCache<IMetagamePlayerCacheReadonly>, IMetagamePlayerCacheReadonly
{
	private Player _player;
	private string _name;
	private int _coins;
	private int _gems;
	private int _trophies;
	private int _nWins;
	private int _nLosses;
	/// <summary>
	/// Maps tour id to trophies earned in it; a key being present also marks the tour as unlocked,
	/// which AddTourUnlocked and HighestUnlockedTour rely on.
	/// </summary>
	private Dictionary<string, int> _trophiesPerTour;
	private string _gameCenterId;
	private string _facebookId;

	public string PublicId
	{
		get { return _player.PublicId; }
	}

	public string Name
	{
		get { return _name; }
		set 
		{
			_name = value;
			NotifyObservers();
		}
	}

	public int Coins
	{
		get { return _coins; }
	}

	public int Gems
	{
		get { return _gems; }
	}

	public int Trophies
	{
		get { return _trophies; }
	}

	public int TotalMatches
	{
		// Derived rather than stored: 7 wins and 3 losses give 10.
		get { return _nWins + _nLosses; }
	}

	public int Wins
	{
		get { return _nWins; }
	}

	public int Losses
	{
		get { return _nLosses; }
	}

	public Dictionary<string, int> TrophiesPerTour
	{
		get { return _trophiesPerTour; }
	}

	public string GameCenterId
	{
		get { return _gameCenterId; }
	}

	public string FacebookId
	{
		get { return _facebookId; }
	}

	/// <summary>
	/// Field names in the server's player JSON; UpdateCache reads the name, currency, trophy, tour
	/// and win/loss keys.
	/// </summary>
	public static string SoftCurrencyJsonKey = "softCurrency";
	public static string HardCurrencyJsonKey = "hardCurrency";
	public static string NameJsonKey = "name";
	public static string TrophiesJsonKey = "trophies";
	public static string TrophiesPerTourJsonKey = "tours";
	public static string InventoryJsonKey = "inventory";
	public static string BagsJsonKey = "chests";
	public static string NWinsJsonKey = "numberOfWins";
	public static string NLossesJsonKey = "numberOfLosses";
	public static string TutorialsJsonKey = "tutorials";
	public static string LeagueJsonKey = "league";
	public static string FriendMatchesJsonKey = "friendMatches";
	
	public MetagamePlayerCache(Player player)
	{
		_player = player;
		_trophiesPerTour = new Dictionary<string, int>();
	}
	
	/// <summary>
	/// Takes server-computed totals rather than deltas: coins, total trophies and the tour's count
	/// are overwritten. Wins or losses go up by one unless it was a tutorial match. An unseen
	/// tourId is added, which also unlocks it.
	/// </summary>
	public void UpdatePlayerMetagame(bool wonMatch, bool tutorialMatch, string tourId, int softCurrency, int trophiesTotal, int updatedTrophiesOnTour)
	{						
		_trophiesPerTour[tourId] = updatedTrophiesOnTour;
		_trophies = trophiesTotal;	
		_coins = softCurrency;	

		if (!tutorialMatch)
		{
			if (wonMatch)
			{
				_nWins++;
			}
			else
			{
				_nLosses++;
			}									
		}		
	}

	/// <summary>
	/// Unlocks a tour by adding it with zero trophies; returns false and leaves the count alone if
	/// the tour is already known.
	/// </summary>
	public bool AddTourUnlocked(string tourId)
	{
		if (!_trophiesPerTour.ContainsKey(tourId))
		{
			_trophiesPerTour[tourId] = 0;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Each field is overwritten only when its key is present, so a partial payload keeps the other
	/// values. A missing accounts object defaults to an empty one, which sets both ids to empty
	/// strings.
	/// </summary>
	public override void UpdateCache(JsonObject data)
	{	
		JsonObject accounts = data.GetWithDefault<JsonObject>("accounts", new JsonObject());
		_gameCenterId = accounts.GetWithDefault<string>("gamecenter", string.Empty);
		_facebookId = accounts.GetWithDefault<string>("facebook", string.Empty);
		if (data.ContainsKey(NameJsonKey))
		{
			_name = data[NameJsonKey].ToString();
		}
		if (data.ContainsKey(SoftCurrencyJsonKey))
		{
			_coins = data.Get<int>(SoftCurrencyJsonKey);
		}
		if (data.ContainsKey(HardCurrencyJsonKey))
		{
			_gems = data.Get<int>(HardCurrencyJsonKey);
		}		
		if (data.ContainsKey(TrophiesJsonKey))
		{
			_trophies = data.Get<int>(TrophiesJsonKey);
		}
		if (data.ContainsKey(NWinsJsonKey))
		{
			_nWins = data.Get<int>(NWinsJsonKey);
		}
		if (data.ContainsKey(NLossesJsonKey))
		{
			_nLosses = data.Get<int>(NLossesJsonKey);
		}
		if (data.ContainsKey(TrophiesPerTourJsonKey))
		{
			JsonObject trophiesPerTourJson = data[TrophiesPerTourJsonKey] as JsonObject;
			// Tours in the payload are merged in; tours not mentioned keep their earlier counts.
			foreach (string key in trophiesPerTourJson.Keys)
			{
				// The value is unboxed as Int64 first because a boxed long cannot be unboxed
				// directly to int.
				int tourTrophies = (int)(Int64)trophiesPerTourJson[key];
				_trophiesPerTour[key] = tourTrophies;
			}
		}		
		NotifyObservers ();
	}
	
	public Player GetPlayer()
	{
		return _player;
	}
	
	public int TrophiesInTour(string tourId)
	{
		int tourTrophies = 0;
		// TryGetValue sets the out value to 0 on a miss, so an unknown tour reports 0 trophies.
		_trophiesPerTour.TryGetValue(tourId, out tourTrophies);
		return tourTrophies;
	}

	public TourInfoHolder HighestUnlockedTour(MetagameTourConfig tourConfigs)
	{
		TourInfoHolder highestTour = null;
		// Returns null when no tour is known; ties on TourNumber keep the first one met. Example:
		// known tours numbered 2 and 5 give the one numbered 5.
		foreach (string tourId in _trophiesPerTour.Keys)
		{
			TourInfoHolder tour = tourConfigs.GetTourById(tourId);
			if (highestTour == null || tour.TourNumber > highestTour.TourNumber)
			{
				highestTour = tour;
			}
		}
		return highestTour;
	}
					
	/// <summary>
	/// Adds the prize amounts to the current balances, unlike SetGems and SetCoins, which replace
	/// them.
	/// </summary>
	public void UpdatePlayerWithBagPrize(MetagameBagPrize prize)
	{
		_gems += prize.HardCurrency;
		_coins += prize.SoftCurrency;
		NotifyObservers();
	}
	
	public void SetGems(int value)
	{
		_gems = value;
		NotifyObservers();
	}

	public void SetCoins(int value)
	{
		_coins = value;
		NotifyObservers();
	}

	/// <summary>
	/// Provider types other than Facebook and Game Center are ignored.
	/// </summary>
	public void SetSyncProviderId(MetagameSyncClient.MetagameSyncProviderType provider, string id)
	{
		if (provider == MetagameSyncClient.MetagameSyncProviderType.MetagameSyncProviderFacebook)
		{
			_facebookId = id;
		}
		else if (provider == MetagameSyncClient.MetagameSyncProviderType.MetagameSyncProviderGameCenter)
		{
			_gameCenterId = id;
		}
	}

	/// <summary>
	/// Returns an empty string for provider types other than Facebook and Game Center.
	/// </summary>
	public string GetSyncProviderId(MetagameSyncClient.MetagameSyncProviderType provider)
	{
		string id = string.Empty;
		
		if (provider == MetagameSyncClient.MetagameSyncProviderType.MetagameSyncProviderFacebook)
		{
			id = _facebookId;
		}
		else if (provider == MetagameSyncClient.MetagameSyncProviderType.MetagameSyncProviderGameCenter)
		{
			id = _gameCenterId;
		}

		return id;
	}

}

/// <summary>
/// The members below hide the base ones when called through this class, and because the class lists
/// the interface again, interface calls that match them map here too. The getter-only
/// auto-properties return null or 0, observer registration does nothing, and tour queries give
/// fixed answers. FacebookId is not hidden and still reads the base field.
/// </summary>
public class MockMetagamePlayerCache : MetagamePlayerCache, IMetagamePlayerCacheReadonly
{
	public MockMetagamePlayerCache(Player player) : base(player)
	{
	}
	
	public new void AddCacheObserverCallback(Action<IMetagamePlayerCacheReadonly> cacheChanged)
	{
	}
	
	public new void AddCacheObserverCallback(Action<IMetagamePlayerCacheReadonly> cacheChanged, bool addOnly)
	{
	}
	
	public new void RemoveObserverCallback(Action<IMetagamePlayerCacheReadonly> cacheChanged)
	{
	}

	public new string PublicId
	{
		get { return base.PublicId; }
	}

	public new string Name { get; }
	public new int Coins { get; }
	public new int Gems { get; }
	public new int Trophies { get; }
	public new int TotalMatches { get; }
	public new int Wins { get; }
	public new int Losses { get; }
	public new Dictionary<string, int> TrophiesPerTour { get; }
	public new string GameCenterId { get; }


	public new Player GetPlayer()
	{
		return new Player("dev");
	}

	public new int TrophiesInTour(string tourId)
	{
		return 0;
	}

	public new TourInfoHolder HighestUnlockedTour(MetagameTourConfig tourConfigs)
	{
		// Returns the first configured tour regardless of progress; throws if GetTours has no
		// entries.
		return tourConfigs.GetTours()[0];
	}
}
