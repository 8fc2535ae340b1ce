/// <summary>
/// Debug menu contract: initialization plus setup with a tutorial cheats client.
/// </summary>
public interface ITennisDebugMenu
{
    void Initialize();
    void SetupClients(MetagameCheatsClient tutorialClient);
}
