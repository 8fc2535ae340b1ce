using UnityEngine;

public partial class FriendInviteNotificationView
{
    /// <summary>
    /// The panel's hidden resting spot, captured in Awake.
    /// </summary>
    private Vector3 _initialPosition;

    /// <summary>
    /// The spot the panel eases toward each frame: the resting spot, or below it while an alert
    /// shows.
    /// </summary>
    private Vector3 _finalPosition;
}
