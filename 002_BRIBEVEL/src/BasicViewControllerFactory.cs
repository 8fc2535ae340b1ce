/*
 * Creates the basic view controllers (loading, generic popup, short-lived message and friend
 * invite notification) from prefabs held since construction. Each Create call makes a new
 * controller around the matching component of its prefab. Only the loading controller also gets
 * the coroutine wrapper.
 */
using System;
using BRIBEVEL.Modules;
using UI;
using UnityEngine;
using Object = UnityEngine.Object;

public class BasicViewControllerFactory : IBasicViewControllerFactory
{
	
	private GameObject _loadingViewPrefab;
	private GameObject _genericPopupViewPrefab;
	private GameObject _shortLivedMessageViewPrefab;
	private GameObject _friendNotificationPopup;
	private CoroutineWrapper _coroutineWrapper;

		/// <summary>
		/// Prefabs are stored as given. Each must carry the view component its Create method looks
		/// up.
		/// </summary>
		public BasicViewControllerFactory(GameObject loadingViewPrefab, GameObject genericPopupViewPrefab, GameObject shortLivedMessageViewPrefab, GameObject friendNotificationPopup, CoroutineWrapper coroutineWrapper)
		{
			_loadingViewPrefab = loadingViewPrefab;
			_genericPopupViewPrefab = genericPopupViewPrefab;
			_shortLivedMessageViewPrefab = shortLivedMessageViewPrefab;
			_friendNotificationPopup = friendNotificationPopup;
			_coroutineWrapper = coroutineWrapper;
		}

		public ILoadingViewController CreateLoadingViewController()
		{
			// Takes the component from the prefab asset itself; no instance is created here.
			var view = _loadingViewPrefab.GetComponent<LoadingView>();

			return new LoadingViewController(_coroutineWrapper, view);
		}

		public IGenericPopupViewController CreateGenericPopupViewController()
		{
			return new GenericPopupViewController(_genericPopupViewPrefab.GetComponent<GenericPopupView>());
		}

		public IShortLivedMessageViewController CreateShortLivedMessage()
		{
			return new ShortLivedMessageViewController(_shortLivedMessageViewPrefab.GetComponent<ShortLivedMessageView>());
		}

		public FriendInviteNotificationViewController CreateFriendInviteNotificationViewController()
		{
			return new FriendInviteNotificationViewController(_friendNotificationPopup.GetComponent<FriendInviteNotificationView>());
		}
}
