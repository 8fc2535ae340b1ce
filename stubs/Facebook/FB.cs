// Stand-in for the Facebook SDK for Unity (Facebook.Unity): FB, the result types and the access
// token. Plain: initialization calls back at once, no one is ever logged in, and a login or a
// Graph API call ends at once, cancelled or with an error. Sign-in never succeeds on its own.
using System.Collections.Generic;

namespace Facebook.Unity {
  public delegate void InitDelegate();

  public delegate void FacebookDelegate<T>(T result) where T : IResult;

  public enum HttpMethod {
    GET,
    POST,
    DELETE
  }

  public static class FB {
    public static bool IsInitialized { get; private set; }

    // No session is ever opened, so AccessToken.CurrentAccessToken stays null.
    public static bool IsLoggedIn {
      get { return AccessToken.CurrentAccessToken != null; }
    }

    public static void Init(InitDelegate onInitComplete = null) {
      IsInitialized = true;
      if (onInitComplete != null) {
        onInitComplete();
      }
    }

    public static void ActivateApp() {
    }

    // The login dialog is "closed" by the user: the callback gets a cancelled result.
    public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) {
      if (callback != null) {
        callback(new LoginResult(null, true));
      }
    }

    public static void LogOut() {
      AccessToken.CurrentAccessToken = null;
    }

    // Without a session every Graph API call fails.
    public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null) {
      if (callback != null) {
        callback(new GraphResult("An active access token must be used to query information about the current user."));
      }
    }
  }

  public class AccessToken {
    public static AccessToken CurrentAccessToken { get; internal set; }

    public string TokenString { get; private set; }

    public string UserId { get; private set; }

    internal AccessToken(string tokenString, string userId) {
      TokenString = tokenString;
      UserId = userId;
    }
  }
}
