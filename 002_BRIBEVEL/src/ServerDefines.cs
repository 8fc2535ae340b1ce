/// <summary>
/// Static settings of the match server, read once at startup: the port it listens on, where the
/// backend, maestro and matchmaker are, how many matches it holds and how long a match waits for
/// its players. Every address is this machine.
/// </summary>
public static class ServerDefines {

    public static int listenPort = 7777;

    public static string localhost = "127.0.0.1";

    public static string gameUrl = "localhost";

    public static int gamePort = 3250;

    public static string maestroUrl = "http://localhost:8080";

    public static string matchmakerUrl = "http://localhost:8081";

    public static int maxNumberOfMatches = 10;

    /// <summary>
    /// Seconds a created match waits for a player, and a left player's slot waits for a
    /// reconnect, before the match is cancelled or forfeited.
    /// </summary>
    public static float matchAbortTimeout = 30f;

    /// <summary>
    /// Seconds the match waits after the first player is ready for the second one.
    /// </summary>
    public static float matchStartTimeout = 5f;

    /// <summary>
    /// The storage bucket the match server uploads replays to.
    /// </summary>
    public static string AWSS3Bucket = "replays";

    public static string AWSS3AccessKey = "";

    public static string AWSS3SecretKey = "";

}
