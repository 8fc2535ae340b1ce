/// <summary>
/// Starts the server status logger; it has no other members.
/// </summary>
public interface IServerStatusLogger
{
    void Start();
}
