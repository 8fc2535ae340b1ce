/*
 * Runs a behaviour when a notification click is performed.
 */
using UnityEngine;

public interface INotificationClickBehaviour
{
    void ClickPerformed();
}
