/*
 * Notification click behaviour that takes no action and only logs an error.
 */
using UI;

public class NullNotificationClickBehaviour : INotificationClickBehaviour
{
    public void ClickPerformed()
    {
        Logger.LogError("Performing null behaviour on notification click");
    }
}
