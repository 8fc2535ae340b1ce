// Stand-in for the Unity engine (UnityEngine.SocialPlatforms): the social platform interfaces.
// A sign-in service: the engine's own local user never authenticates on its own, its
// Authenticate calls back false.
using System;

namespace UnityEngine.SocialPlatforms {
  public enum UserState {
    Online = 0,
    OnlineAndAway = 1,
    OnlineAndBusy = 2,
    Offline = 3,
    Playing = 4,
  }

  public interface IUserProfile {
    string userName { get; }
    string id { get; }
    bool isFriend { get; }
    UserState state { get; }
    Texture2D image { get; }
  }

  public interface ILocalUser : IUserProfile {
    void Authenticate(Action<bool> callback);
    void Authenticate(Action<bool, string> callback);
    void LoadFriends(Action<bool> callback);
    IUserProfile[] friends { get; }
    bool authenticated { get; }
    bool underage { get; }
  }

  public interface IAchievement {
  }

  public interface IAchievementDescription {
  }

  public interface ILeaderboard {
  }

  public interface IScore {
  }

  public interface ISocialPlatform {
    ILocalUser localUser { get; }
    void ReportProgress(string achievementID, double progress, Action<bool> callback);
    void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
    void LoadAchievements(Action<IAchievement[]> callback);
    IAchievement CreateAchievement();
    void ReportScore(long score, string board, Action<bool> callback);
    void LoadScores(string leaderboardID, Action<IScore[]> callback);
    ILeaderboard CreateLeaderboard();
    void ShowAchievementsUI();
    void ShowLeaderboardUI();
    void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
    void Authenticate(ILocalUser user, Action<bool> callback);
    void Authenticate(ILocalUser user, Action<bool, string> callback);
    void LoadFriends(ILocalUser user, Action<bool> callback);
    void LoadScores(ILeaderboard board, Action<bool> callback);
    bool GetLoading(ILeaderboard board);
  }
}

namespace UnityEngine {
  using UnityEngine.SocialPlatforms;

  public static class Social {
    private static readonly LocalUser _localUser = new LocalUser();

    public static ILocalUser localUser => _localUser;

    private class LocalUser : ILocalUser {
      public string userName => "";
      public string id => "0";
      public bool isFriend => false;
      public UserState state => UserState.Offline;
      public Texture2D image => null;
      public IUserProfile[] friends => new IUserProfile[0];
      public bool authenticated => false;
      public bool underage => false;

      public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
      public void Authenticate(Action<bool, string> callback) => callback?.Invoke(false, "No sign-in service here.");
      public void LoadFriends(Action<bool> callback) => callback?.Invoke(false);
    }
  }
}
