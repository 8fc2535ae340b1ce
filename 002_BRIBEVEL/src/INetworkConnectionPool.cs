/// <summary>
/// Creates bot connections and finds connections by their integer id.
/// </summary>
public interface INetworkConnectionPool
{
    INetworkConnection CreateBotConnection();
    INetworkConnection FindConnection(int connectionId);
}
