using UnityEngine.Networking;

/// <summary>
/// Transport settings shared by the match client and the match server. Both sides must build the
/// same topology, because channels are addressed by their index.
/// </summary>
public static class NetworkingConfig
{
    /// <summary>
    /// Connections one server process accepts at once, players and spectators of all its matches.
    /// </summary>
    public const int MaxConnections = 256;

    /// <summary>
    /// Channel 0 is reliable and sequenced; every gameplay message is sent on it.
    /// </summary>
    public static HostTopology GetHostTopology()
    {
        var config = new ConnectionConfig();
        config.AddChannel(QosType.ReliableSequenced);
        return new HostTopology(config, MaxConnections);
    }
}
