/*
 * Every ISocialPlatform member here is a no-op: localUser and the two Create methods return
 * default, which is null for these interface types. The Load, Report, Show and Authenticate
 * methods ignore their arguments and never invoke their callbacks, and GetLoading always reports
 * false.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameCenterPlatform : ISocialPlatform {
	public ILocalUser localUser { get { return default(ILocalUser); }}
	public IAchievement CreateAchievement() { return default(IAchievement); }
	public ILeaderboard CreateLeaderboard() { return default(ILeaderboard); }
	/// <summary>
	/// No callback passed to this class ever fires, so a caller that waits for a result before
	/// continuing will not resume; MetagameGameCenterSocialPlatform forwards its calls to this
	/// class.
	/// </summary>
	public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { }
	public void LoadAchievements(Action<IAchievement[]> callback) {}
	public void LoadScores(string leaderboardId, Action<IScore[]> callback) {}
	public void LoadScores(ILeaderboard leaderboard, Action<bool> callback) {}
	public void LoadUsers(string[] userIds, Action<IUserProfile[]> callback) {}
	public void LoadFriends(ILocalUser localUser, Action<bool> callback) {}
	public void ReportProgress(string achievementId, double progress, Action<bool> callback) {}
	public void ReportScore(long score, string board, Action<bool> callback) {}
	public void ShowAchievementsUI() {}
	public void ShowLeaderboardUI() {}
	public void Authenticate(ILocalUser localUser, Action<bool, string> callback) {}
	public void Authenticate(ILocalUser localUser, Action<bool> callback) {}
	public bool GetLoading(ILeaderboard leaderboard) { return false; }
}
