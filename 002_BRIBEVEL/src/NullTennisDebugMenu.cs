/// <summary>
/// Debug menu that does nothing: both methods ignore their calls and arguments.
/// </summary>
public class NullTennisDebugMenu : ITennisDebugMenu
{
    public void Initialize()
    {
    }

    public void SetupClients(MetagameCheatsClient tutorialClient)
    {
    }
}
