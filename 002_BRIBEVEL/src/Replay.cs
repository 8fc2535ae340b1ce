/*
 * Data kept for a recorded match: the players, a seed, match id, time scale and tour id, plus the
 * app version, a hash and the tick-stamped input messages. BasicMatchData also builds id lookups
 * in both directions between player id strings and short game ids.
 */
using System.Collections.Generic;
using UnityEngine.Networking;

public struct BasicGameplayProfile
{
    public short id;
    public string playerId;
    public Team team;
    public string name;
    public int trophies;
    public ServerItem[] equippedItems;
    public PhysicsAttributes attributes;


    public BasicGameplayProfile(short id, string playerId, Team team, string name, int trophies, ServerItem[] equippedItems, PhysicsAttributes attributes)
    {
        this.id = id;
        this.playerId = playerId;
        this.team = team;
        this.name = name;
        this.trophies = trophies;
        this.equippedItems = equippedItems;
        this.attributes = attributes;
    }
}

public struct BasicMatchData
{
    public int seed;
    public string matchId;
    public float timeScale;
    public string tourId;
    public BasicGameplayProfile[] profiles;

    /// <summary>
    /// params lets profiles be passed one by one. With none, profiles is an empty array and both
    /// maps come back empty. A default-constructed struct leaves profiles null, and the loops below
    /// then throw.
    /// </summary>
    public BasicMatchData(int seed, string matchId, float timeScale, string tourId, params BasicGameplayProfile[] profiles)
    {
        this.seed = seed;
        this.matchId = matchId;
        this.timeScale = timeScale;
        this.tourId = tourId;
        this.profiles = profiles;
    }

    public IDictionary<string, short> GameIds()
    {
        // The 2 is only an initial capacity, so more profiles still fit. Because it assigns
        // through the indexer, a repeated playerId keeps the last profile's id instead of
        // throwing.
        IDictionary<string, short> idMap = new Dictionary<string, short>(2);

        foreach (var profile in profiles)
        {
            idMap[profile.playerId] = profile.id;
        }

        return idMap;
    }

    public IDictionary<short, string> MetagameIds()
    {
        IDictionary<short, string> idMap = new Dictionary<short, string>(2);

        foreach (var profile in profiles)
        {
            // Likewise, for a repeated id the last playerId wins.
            idMap[profile.id] = profile.playerId;
        }

        return idMap;
    }
}

public class Replay
{
    string _appVersion;
    string _hash;
    Input[] _inputs;
    BasicMatchData _matchData;

    public Input[] Inputs => _inputs;
    public BasicMatchData MatchData => _matchData;
    public string AppVersion => _appVersion;
    public string Hash => _hash;

    public Replay(string appVersion, string hash, BasicMatchData matchData, Input[] inputs)
    {
        _appVersion = appVersion;
        _hash = hash;
        _matchData = matchData;
        _inputs = inputs;
    }

    /// <summary>
    /// One recorded input: the tick it belongs to, its message type and the message itself.
    /// </summary>
    public struct Input
    {
        public int tick;
        public InputMessageType type;
        public MessageBase message;

        public Input(int tick, InputMessageType type, MessageBase message)
        {
            this.tick = tick;
            this.type = type;
            this.message = message;
        }
    }
}
