using UnityEngine;

public partial class FriendInviteNotificationView
{
    private Vector3 _initialPosition;
    private Vector3 _finalPosition;
}
