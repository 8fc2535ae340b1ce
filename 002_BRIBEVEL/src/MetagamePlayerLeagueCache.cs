/*
 * Holds the player's current league entry and leaderboard positions, filled from server JSON.
 * UpdateCache looks up the league's name key in MetagameLeaguesConfig and stores the expiry as
 * Unix seconds, so the time left can be measured against SafeClock.
 */
using System;
using CustomExtensions;
using SimpleJson;
using UnityEngine;

public class MetagamePlayerLeagueCache : MetagameCache<IMetagamePlayerLeagueCacheReadonly>, IMetagamePlayerLeagueCacheReadonly
{
	#region DATA

	private MetagameLeaguesConfig _leaguesConfig;
	private SafeClock _clock;

	private PlayerLeagueInfo _info;
	private int _playerPreviousPosition;
	private int _playerCurrentPosition;

	public string Type {
		get {
			return _info.Type;}
		  
	}

	public string NameKey{
		get{
			return _info.NameKey;
		}
	
	}

	#endregion

	public MetagamePlayerLeagueCache(MetagameLeaguesConfig leaguesConfig, SafeClock clock) {
		_leaguesConfig = leaguesConfig;
		_clock = clock;
	}

	public PlayerLeagueInfo GetCurrentLeague(){
		return _info;
	}

	public override void UpdateCache(JsonObject data)
	{

		// Observers are notified even when data is null; the stored league is then left as it was.
		if (data != null) {
			string type = data.Get<string>("type");
			string nameKey = _leaguesConfig.GetLeagueInfo (type).NameKey;

			long validUntilUnixTimeSeconds = DateTimeOffset.Parse(data.Get<string>("validUntil")).ToUnixTimeSeconds();


			// A fresh update sets previous and current rank to the same value, so no movement
			// shows until UpdatePlayerPosition is called.
			_playerPreviousPosition = data.Get<int>("rank");
			_playerCurrentPosition = _playerPreviousPosition;

			_info = new PlayerLeagueInfo(type, nameKey, validUntilUnixTimeSeconds);
		}

		NotifyObservers ();
	}

	public bool LeagueExpired(){
		return LeagueSecondsLeft () < 0;
	}

	/// <summary>
	/// Example: valid until 1000 with the clock at 940 gives 60. LeagueExpired is true only once
	/// the result is negative, so exactly 0 still counts as valid.
	/// </summary>
	public int LeagueSecondsLeft(){
		return (int)(_info.ValidUntilUnixTimeSeconds - _clock.Now ());
	}

	public void UpdatePlayerPosition(int currentPosition, int previousPosition){
		_playerPreviousPosition = previousPosition;
		_playerCurrentPosition = currentPosition;
	}
	/// <summary>
	/// Shifts the current rank into previous before storing the new one.
	/// </summary>
	public void UpdatePlayerPosition(int newPosition){
		UpdatePlayerPosition (newPosition, _playerCurrentPosition);
	}
	public int PlayerPreviousPosition(){
		return _playerPreviousPosition;
	}
	public int PlayerCurrentPosition(){
		return _playerCurrentPosition;
	}
	public void UpdatePreviousPosition(){
		_playerPreviousPosition = _playerCurrentPosition;
	}
}
