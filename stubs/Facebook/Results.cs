// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the result interfaces a callback
// receives, and the plain results the stand-in's FB hands out (never a success).
namespace Facebook.Unity {
  public interface IResult {
    string Error { get; }

    bool Cancelled { get; }

    string RawResult { get; }
  }

  public interface ILoginResult : IResult {
    AccessToken AccessToken { get; }
  }

  public interface IGraphResult : IResult {
  }

  internal class Result : IResult {
    public string Error { get; private set; }

    public bool Cancelled { get; private set; }

    public string RawResult { get; private set; }

    internal Result(string error, bool cancelled) {
      Error = error;
      Cancelled = cancelled;
      RawResult = string.Empty;
    }
  }

  internal class LoginResult : Result, ILoginResult {
    public AccessToken AccessToken {
      get { return null; }
    }

    internal LoginResult(string error, bool cancelled) : base(error, cancelled) {
    }
  }

  internal class GraphResult : Result, IGraphResult {
    internal GraphResult(string error) : base(error, false) {
    }
  }
}
