/*
 * MetagameSocialPlatform is an abstract adapter: every ISocialPlatform member forwards unchanged
 * to the platform given at construction. Subclasses add only RequestToken, so behaviour differs by
 * the wrapped platform. Over FacebookPlatform most calls throw NotImplementedException, and over
 * GameCenterPlatform they are no-ops whose callbacks never fire.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public abstract class MetagameSocialPlatform : ISocialPlatform {
	private ISocialPlatform socialPlatform;
	/// <summary>
	/// The token arrives through the callback; both subclasses call it before returning, but
	/// callers should not rely on that.
	/// </summary>
	public abstract void RequestToken(Action<string> response);

	/// <summary>
	/// The wrapped platform is not checked for null, so a null argument fails only at the first
	/// forwarded call.
	/// </summary>
	protected MetagameSocialPlatform(ISocialPlatform socialPlatform) {
		this.socialPlatform = socialPlatform;
	}

	/// <summary>
	/// localUser is the only member that does more than throw when the wrapped platform is
	/// FacebookPlatform.
	/// </summary>
	public ILocalUser localUser { get { return socialPlatform.localUser; } }
	public IAchievement CreateAchievement() { return socialPlatform.CreateAchievement(); }
	public ILeaderboard CreateLeaderboard() { return socialPlatform.CreateLeaderboard(); }
	public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { socialPlatform.LoadAchievementDescriptions(callback); }
	public void LoadAchievements(Action<IAchievement[]> callback) {socialPlatform.LoadAchievements(callback);}
	public void LoadScores(string leaderboardId, Action<IScore[]> callback) {socialPlatform.LoadScores(leaderboardId, callback);}
	public void LoadScores(ILeaderboard leaderboard, Action<bool> callback) {socialPlatform.LoadScores(leaderboard, callback);}
	public void LoadUsers(string[] userIds, Action<IUserProfile[]> callback) {socialPlatform.LoadUsers(userIds, callback);}
	public void LoadFriends(ILocalUser localUser, Action<bool> callback) {socialPlatform.LoadFriends(localUser, callback);}
	public void ReportProgress(string achievementId, double progress, Action<bool> callback) {socialPlatform.ReportProgress(achievementId, progress, callback);}
	public void ReportScore(long score, string board, Action<bool> callback) {socialPlatform.ReportScore(score, board, callback);}
	public void ShowAchievementsUI() {socialPlatform.ShowAchievementsUI();}
	public void ShowLeaderboardUI() {socialPlatform.ShowLeaderboardUI();}
	public void Authenticate(ILocalUser localUser, Action<bool, string> callback) {socialPlatform.Authenticate(localUser, callback);}
	public void Authenticate(ILocalUser localUser, Action<bool> callback) {socialPlatform.Authenticate(localUser, callback);}
	public bool GetLoading(ILeaderboard leaderboard) { return socialPlatform.GetLoading(leaderboard); }
}
