/*
 * FacebookLocalUser drives the Facebook SDK login and friends request and exposes the result
 * through Unity's ILocalUser. FacebookPlatform provides only that local user; all its other
 * ISocialPlatform members throw NotImplementedException. MetagameFacebookSocialPlatform wraps
 * FacebookPlatform and supplies the current access token string. Authentication state is not
 * stored locally but read live from FB.IsLoggedIn.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SocialPlatforms;

using Facebook.Unity;
using Facebook.MiniJSON;

public class FacebookLocalUser : FacebookUserProfile, ILocalUser
{
	private List<FacebookUserProfile> _friends;
	/// <summary>
	/// These read permissions are requested at each login that is not already authenticated.
	/// </summary>
	private IEnumerable<string> _permissions = new List<string>() {
		"public_profile",
		"email",
		"user_friends",
	};

	public FacebookLocalUser() : base()
	{		
		// The id is set here only when a session already exists; otherwise it stays null until
		// Authenticate succeeds.
		if (this.authenticated)
			SetId(AccessToken.CurrentAccessToken.UserId);
	}

	/// <summary>
	/// The message is dropped, so this overload reports only success or failure.
	/// </summary>
	public void Authenticate(Action<bool> callback)
	{
		this.Authenticate((bool success, string message) => {
			callback(success);
		});
	}

	public void Authenticate(Action<bool, string> callback)
	{
		if (this.authenticated)
		{
			SetId(AccessToken.CurrentAccessToken.UserId);
			callback(true, "already authenticated");
			return;
		}

		// If the result is neither authenticated, an error nor a cancel, the callback reports
		// a failure.
		FB.LogInWithReadPermissions(_permissions, (ILoginResult result)=> {
			// Success is judged by the SDK's logged-in state rather than the result object, so it
			// is checked before error or cancel.
			if (this.authenticated)
			{
				Logger.Log("Successfully logged to Facebook");
				SetId(AccessToken.CurrentAccessToken.UserId);
				callback(true, "authenticated");
			}
			else if (result == null || !String.IsNullOrEmpty(result.Error))
			{
				Logger.Log("Failure when logging to Facebook - msg: " + (result != null ? result.Error : ""));
				callback(false, (result != null ? result.Error: "error"));
			}
			else if(result.Cancelled || String.IsNullOrEmpty(result.RawResult))
			{
				Logger.Log("Cancelled log in to Facebook");
				callback(false, "cancelled");
			}
			else
			{
				Logger.Log("Failure when logging to Facebook - not authenticated");
				callback(false, "not authenticated");
			}
		});
	}

	public void RequestFriends(String query, Action<bool> callback)
	{
		// Each request resets the list and adds the local user first, marked as not a friend, so
		// friends always includes the player's own profile.
		_friends = new List<FacebookUserProfile>();
		_friends.Add(new FacebookUserProfile(id, userName, false));

		FB.API(query, HttpMethod.GET,
			(IGraphResult result) => {
				if (!String.IsNullOrEmpty(result.Error)) {
					callback(false);
					return;
				}

				var d = Facebook.MiniJSON.Json.Deserialize(result.RawResult) as Dictionary<string, object>;
				if (d.ContainsKey("error"))
				{
					callback(false);
					return;
				}

				var v = d["data"] as List<object>;
				foreach (var vv in v)
				{
					var f = vv as Dictionary<string, object>;
					var prevFriendId = f["id"].ToString();
					var prevFriendName = f["name"].ToString();
					// An entry whose id matches the local user's id is stored with isFriend false.
					var p = new FacebookUserProfile(prevFriendId, prevFriendName, prevFriendId != id);
					_friends.Add(p);
				}

				callback(true);
			},
			null);
	}

	public void LoadFriends(Action<bool> callback)
	{
		// At most 1000 friends are requested in one call; no further pages are fetched.
		var query = "me/friends?limit=1000";
		this.RequestFriends(query, callback);
	}

	#region ILocalUser implementation

	public IUserProfile[] friends
	{
		get
		{
			// _friends stays null until RequestFriends runs, so reading friends before LoadFriends
			// throws a NullReferenceException.
			var allFriends = _friends.ToArray();

			return allFriends;
		}
	}

	public bool authenticated
	{
		get { return FB.IsLoggedIn; }
	}

	public bool underage
	{
		get { throw new System.NotSupportedException(); }
	}

	#endregion
}

#region FacebookPlatform
public class FacebookPlatform : ISocialPlatform
{
	ILocalUser _localUser;

	public FacebookPlatform() {
		_localUser = new FacebookLocalUser ();
	}

	public ILocalUser localUser
	{
		get { return _localUser; }
	}

	public void Authenticate(ILocalUser user, Action<bool> callback)
	{
		throw new System.NotImplementedException();
	}

	public void Authenticate(ILocalUser user, Action<bool, string> callback)
	{
		throw new System.NotImplementedException();
	}

	public IAchievement CreateAchievement()
	{
		throw new System.NotImplementedException();
	}

	public ILeaderboard CreateLeaderboard()
	{
		throw new System.NotImplementedException();
	}

	public bool GetLoading(ILeaderboard board)
	{
		throw new System.NotImplementedException();
	}

	public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
	{
		throw new System.NotImplementedException();
	}

	public void LoadAchievements(Action<IAchievement[]> callback)
	{
		throw new System.NotImplementedException();
	}

	public void LoadFriends(ILocalUser user, Action<bool> callback)
	{
		throw new System.NotImplementedException();
	}

	public void LoadScores(string leaderboardID, Action<IScore[]> callback)
	{
		throw new System.NotImplementedException();
	}

	public void LoadScores(ILeaderboard board, Action<bool> callback)
	{
		throw new System.NotImplementedException();
	}

	public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
	{
		throw new System.NotImplementedException();
	}

	public void ReportProgress(string achievementID, double progress, Action<bool> callback)
	{
		throw new System.NotImplementedException();
	}

	public void ReportScore(long score, string board, Action<bool> callback)
	{
		throw new System.NotImplementedException();
	}

	public void ShowAchievementsUI()
	{
		throw new System.NotImplementedException();
	}

	public void ShowLeaderboardUI()
	{
		throw new System.NotImplementedException();
	}
}
#endregion

#region FacebookUserProfile
/// <summary>
/// state throws NotImplementedException; image stays null until SetImage is called.
/// </summary>
public class FacebookUserProfile : IUserProfile
{
	private string _userName;
	private string _id;
	private Texture2D _image;
	private bool _isFriend;

	public FacebookUserProfile() {
	}

	public FacebookUserProfile(String id, String userName, bool isFriend)
	{
		_id = id;
		_userName = userName;
		_isFriend = isFriend;
	}

	#region IUserProfile implementation

	public void SetId(String id)
	{
		_id = id;
	}

	public void SetUserName(String userName)
	{
		_userName = userName;
	}

	public void SetImage(Texture2D image)
	{
		_image = image;
	}

	public void SetIsFriend(bool isFriend)
	{
		_isFriend = isFriend;
	}

	public string userName
	{
		get { return _userName; }
	}

	public string id
	{
		get { return _id; }
	}

	public bool isFriend
	{
		get { return _isFriend; }
	}

	public UserState state
	{
		get { throw new System.NotImplementedException(); }
	}

	public Texture2D image
	{
		get { return _image; }
	}

	#endregion
}
#endregion

#region MetagameFacebookSocialPlatform
public class MetagameFacebookSocialPlatform : MetagameSocialPlatform
{
	public MetagameFacebookSocialPlatform() : base(new FacebookPlatform()) {
	}

	public override void RequestToken(Action<string> callback)
	{
		// The token is read synchronously and the callback fires before return; a logged-out
		// session has no current access token to read.
		callback(AccessToken.CurrentAccessToken.TokenString);
	}
}
#endregion
