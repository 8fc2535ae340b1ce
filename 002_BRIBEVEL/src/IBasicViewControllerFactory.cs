/*
 * Creates the basic shared view controllers: the loading screen, a generic popup, short-lived
 * messages and friend invite notifications.
 */
using UnityEngine;

public interface IBasicViewControllerFactory {
    ILoadingViewController CreateLoadingViewController();
    IGenericPopupViewController CreateGenericPopupViewController();
    IShortLivedMessageViewController CreateShortLivedMessage();
    FriendInviteNotificationViewController CreateFriendInviteNotificationViewController();
}
