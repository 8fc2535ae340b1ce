/*
 * Tracks friend match requests as BattleRequestInfo values, each holding the first member of team
 * A and of team B, with a flag for whether that member is the local player. UpdateCache rebuilds
 * the list from the FriendMatchesJsonKey array. Null data or a missing array leaves the list
 * empty. AddRequest and the Remove methods then edit the list, matching on match id or on a
 * member's public id. Observers are not notified of changes.
 */
using CustomExtensions;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// As a struct it is copied by value; copies keep the same team and joined references, which is
/// what lets List.Remove match a found copy by value equality.
/// </summary>
public struct BattleRequestInfo
{
	private string matchId;
	private string tourId;
	private BattleTeamMemberInfo teamA;
	private BattleTeamMemberInfo teamB;
	private List<string> joined;

	public BattleRequestInfo(string matchId, string tourId, BattleTeamMemberInfo teamA, BattleTeamMemberInfo teamB)
	{
		this.matchId = matchId;
		this.tourId = tourId;
		this.teamA = teamA;
		this.teamB = teamB;
		this.joined = new List<string>();
	}

	public string MatchId
	{
		get
		{
			return this.matchId;
		}
	}

	public string TourId
	{
		get
		{
			return this.tourId;
		}
	}

	public BattleTeamMemberInfo TeamA
	{
		get
		{
			return this.teamA;
		}
	}

	public BattleTeamMemberInfo TeamB
	{
		get
		{
			return this.teamB;
		}
	}
}

public class BattleTeamMemberInfo
{
	private string publicId;
	private string name;
	private string imageURL;
	private bool isPlayer;

	public BattleTeamMemberInfo(string publicId, string name, string imageUrl, bool isPlayer)
	{
		this.publicId = publicId;
		this.name = name;
		this.imageURL = imageUrl;
		this.isPlayer = isPlayer;
	}

	public BattleTeamMemberInfo(SimpleJson.JsonObject data, string playerId)
	{
		this.publicId = data.Get<string>("publicId");
		this.name = data.Get<string>("name");
		this.imageURL = data.Get<string>("providerUserPicURL");
		// The member is marked as the player when its publicId equals the id given to the cache.
		this.isPlayer = publicId == playerId;
	}

	public BattleTeamMemberInfo(RankingEntry entry)
	{
		this.publicId = entry.PublicId;
		this.name = entry.Name;
		this.imageURL = entry.ProviderUserPicURL;
		this.isPlayer = entry.IsPlayer;
	}

	public string PublicId
	{
		get
		{
			return this.publicId;
		}
	}

	public string Name
	{
		get
		{
			return this.name;
		}
	}

	public string ImageUrl
	{
		get
		{
			return this.imageURL;
		}
	}

	public bool IsPlayer
	{
		get
		{
			return this.isPlayer;
		}
	}
}

public class MetagameBattlesRequestCache :
  MetagameCache<IMetagameBattleRequestsCacheReadonly>,
  IMetagameBattleRequestsCacheReadonly
{
	private List<BattleRequestInfo> _battleRequests;
	private string _playerId;

	public MetagameBattlesRequestCache(string playerId)
	{
		_playerId = playerId;
	}

	public override void UpdateCache(SimpleJson.JsonObject data)
	{
		// A fresh list is created before the null checks, so even an early return leaves an empty
		// list instead of the previous requests.
		this._battleRequests = new List<BattleRequestInfo>();
		if (data == null)
		{
			return;
		}

		SimpleJson.JsonArray friendMatchesArray = data.Get<SimpleJson.JsonArray>(MetagamePlayerCache.FriendMatchesJsonKey);
		if (friendMatchesArray == null)
		{
			return;
		}

		foreach (SimpleJson.JsonObject request in friendMatchesArray)
		{
			AddRequest(request);
		}
	}

	public BattleRequestInfo AddRequest(SimpleJson.JsonObject data)
	{
		string matchId = data.Get<string>("friendMatchId");
		string tourId = data.Get<string>("tourId");
		// Only element zero of each team array is read, so each side is represented by a single
		// member.
		BattleTeamMemberInfo teamA = new BattleTeamMemberInfo(data.Get<SimpleJson.JsonArray>("teamA")[0] as SimpleJson.JsonObject, _playerId);
		BattleTeamMemberInfo teamB = new BattleTeamMemberInfo(data.Get<SimpleJson.JsonArray>("teamB")[0] as SimpleJson.JsonObject, _playerId);
    BattleRequestInfo request = new BattleRequestInfo(matchId, tourId, teamA, teamB);

    _battleRequests.Add(request);
    return request;
  }

  public BattleRequestInfo RemoveRequest(SimpleJson.JsonObject data)
  {
    // Compares the stored MatchId, which AddRequest read from friendMatchId, with this message's
    // matchId field. With no match, Find returns a default struct with null fields, Remove finds
    // nothing equal, and the list is unchanged.
    BattleRequestInfo removedRequest = _battleRequests.Find(
      (BattleRequestInfo request) => { return request.MatchId == data.Get<string>("matchId"); }
    );

    _battleRequests.Remove(removedRequest);
    return removedRequest;
  }

  public BattleRequestInfo RemoveRequestByCancellerId(string cancellerId)
  {
    // Removes the first request in which the canceller sits on either team.
    BattleRequestInfo removedRequest = _battleRequests.Find(
      (BattleRequestInfo request) => { return request.TeamA.PublicId == cancellerId || request.TeamB.PublicId == cancellerId; }
    );

    _battleRequests.Remove(removedRequest);
    return removedRequest;
  }

  public BattleRequestInfo RemoveRequestByMatchId(string matchId)
  {
    BattleRequestInfo removedRequest = _battleRequests.Find(
      (BattleRequestInfo request) => { return request.MatchId == matchId; }
    );

    _battleRequests.Remove(removedRequest);
    return removedRequest;
  }

  public List<BattleRequestInfo> GetRequests()
  {
    return this._battleRequests;
  }
}
