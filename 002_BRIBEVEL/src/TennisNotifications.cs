/*
 * Builds the list of local notifications that the Notifications module asks for through the
 * scheduler registered in the constructor. Each call reads the read-only caches and the clock
 * afresh and returns a new list. Before the tutorial is finished the list holds only tutorial
 * reminders; afterwards it holds bag, shop and league reminders. Each entry is a title, a message,
 * a UTC fire time and an analytics tag, built by ScheduleNotification, which only appends to the
 * list.
 */
using System.Collections.Generic;
using System;
using SimpleJson;
using UnityEngine;
using BRIBEVEL.Modules;

public class TennisNotifications {

    private IMetagameBagCacheReadonly _bagCache;
    private IMetagamePlayerCacheReadonly _playerCache;
    private IMetagamePlayerShopCacheReadonly _shopCache;
    private IMetagamePlayerLeagueCacheReadonly _leagueCache;
    private IPlayerTutorialCacheReadonly _tutorialCache;
    private SafeClock _clock;

    public TennisNotifications(IMetagameBagCacheReadonly bagCache, IMetagamePlayerCacheReadonly playerCache, IMetagamePlayerShopCacheReadonly shopCache, IMetagamePlayerLeagueCacheReadonly leagueCache, IPlayerTutorialCacheReadonly tutorialCache, SafeClock clock)
    {
        _bagCache = bagCache;
        _playerCache = playerCache;
        _shopCache = shopCache;
        _leagueCache = leagueCache;
        _tutorialCache = tutorialCache;
        _clock = clock;

        // Registration comes after every field is assigned, because the registered method reads
        // them.
        Notifications.RegisterLocalScheduler(GetLocalNotifications);
    }

    private IEnumerable<Notifications.GameNotification> GetLocalNotifications()
    {
        var list = new List<Notifications.GameNotification>();

        if(_tutorialCache.GetCurrentTutorial() == Tutorials.FINISHED)
        {
            ScheduleBagsNotifications(list);
            ScheduleShopNotifications(list);
            ScheduleLeagueNotifications(list);
        }
		else
		{
			ScheduleTutorialNotifications(list);
		}

        return list;
    }

    private void ScheduleBagsNotifications(List<Notifications.GameNotification> list)
    {
        string playerName = _playerCache.Name;

        List<string> titles = new List<string>();
        List<string> messages = new List<string>();

        // One icon is drawn per call and shared by both victory notifications. Random.Range with
        // ints excludes the upper bound, so the index is 0 or 1.
        List<string> victoryIcons = new List<string> { "🔥", "💰" };
        string victoryIcon = victoryIcons[UnityEngine.Random.Range(0, victoryIcons.Count)];

        string victoryTitle = LocalizationManager.Instance.GetLocalizedString("notification_victory_bag", victoryIcon);
        string victoryMessage = LocalizationManager.Instance.GetLocalizedString("notification_play_now", playerName);

        // Each fire time is now plus the seconds left on the closest and on the farthest victory
        // bag, which gives one reminder for the first bag to unlock and one for the last.
        ScheduleNotification(list, victoryTitle, victoryMessage, DateTime.UtcNow.AddSeconds(MetagameUtil.SecondsToCollect(_bagCache.ClosestToOpenVictoryBag().UnlockAt, _clock)), "VICTORY_BAG_1");
        ScheduleNotification(list, victoryTitle, victoryMessage, DateTime.UtcNow.AddSeconds(MetagameUtil.SecondsToCollect(_bagCache.FarthestToOpenVictoryBag().UnlockAt, _clock)), "VICTORY_BAG_2");

        // titles and messages collect each pair scheduled here so the retention loop can reuse
        // them. The victory and sponsor pairs are always added, so the pool is never empty.
        titles.Add(victoryTitle); messages.Add(victoryMessage);

        List<string> sponsorIcons = new List<string>() { "💸", "💰", "🤑", "🏦", "💵" };
        string sponsorIcon = sponsorIcons[UnityEngine.Random.Range(0, sponsorIcons.Count)];

        // The same sponsor icon fills both placeholders in the title.
        string sponsorTitle = LocalizationManager.Instance.GetLocalizedString("notification_sponsor_bag", sponsorIcon, sponsorIcon);
        string sponsorMessage = LocalizationManager.Instance.GetLocalizedString("notification_play_now", playerName);

        ScheduleNotification(list, sponsorTitle, sponsorMessage, DateTime.UtcNow.AddSeconds(MetagameUtil.SecondsToCollect(_bagCache.ClosestToOpenFreeBag().UnlockAt, _clock)), "SPONSOR_BAG_1");
        ScheduleNotification(list, sponsorTitle, sponsorMessage, DateTime.UtcNow.AddSeconds(MetagameUtil.SecondsToCollect(_bagCache.FarthestToOpenFreeBag().UnlockAt, _clock)), "SPONSOR_BAG_2");

        titles.Add(sponsorTitle); messages.Add(sponsorMessage);

        // When AvailableMatchBags is true and AvailableFreeChests is zero or less, a forgotten-bag
        // reminder fires three minutes from now.
        if (_bagCache.AvailableMatchBags() && _bagCache.AvailableFreeChests() <= 0)
        {
            string title = LocalizationManager.Instance.GetLocalizedString("notification_forgotten_bag");
            string message = LocalizationManager.Instance.GetLocalizedString("notification_forgotten_bag_message",playerName);

            ScheduleNotification(list, title, message, DateTime.UtcNow.AddMinutes(3), "FORGOT_TO_UNLOCK_BAG");

            titles.Add(title); messages.Add(message);
        }


        // This reminder and the previous one can both land in the list, at the same moment, when
        // the chest count is zero or less and both bag checks are true.
        if (_bagCache.AvailableFreeChests() > 0 || _bagCache.OpenMatchBags())
        {
            string title = LocalizationManager.Instance.GetLocalizedString("notification_forgotten_open_bag");
            string message = LocalizationManager.Instance.GetLocalizedString("notification_forgotten_open_bag_message",playerName);

            ScheduleNotification(list, title, message, DateTime.UtcNow.AddMinutes(3), "FORGOT_TO_OPEN_BAG");

            titles.Add(title); messages.Add(message);
        }

        if(_bagCache.IsAlreadyUnlocking())
        {
            List<string> icons = new List<string> {"✨", "😍", "🤩", "😎", "🎾"};
            string icon = icons[UnityEngine.Random.Range(0, icons.Count)];

            // The unlocking bag's NameKey is itself passed through localization to give the bag
            // name for the title.
            string bagName = LocalizationManager.Instance.GetLocalizedString(_bagCache.GetUnlockingMatchBag().NameKey);
            string title = LocalizationManager.Instance.GetLocalizedString("notification_bag_unlocked", icon, bagName, icon);

            string message = LocalizationManager.Instance.GetLocalizedString("notification_bag_unlocked_message", playerName);

            titles.Add(title); messages.Add(message);

            // Fires when the bag now unlocking finishes, after SecondsToNextMatchBagUnlock
            // seconds.
            ScheduleNotification(list, title, message, DateTime.UtcNow.AddSeconds(_bagCache.SecondsToNextMatchBagUnlock()), "BAG_UNLOCKED");
        }

        // One retention reminder is made for each listed day, each reusing a random pair from the
        // pool, so repeats are possible. The tag is RETENTION_ plus the day, for example
        // RETENTION_7 for a week out.
        List<int> retentionDays = new List<int> { 1, 2, 3, 7, 10, 14, 21, 28 };

        for(int i = 0; i < retentionDays.Count; i++)
        {
            int index = UnityEngine.Random.Range(0, titles.Count);

            ScheduleNotification(list, titles[index], messages[index], DateTime.UtcNow.AddDays(retentionDays[i]), string.Format("RETENTION_{0}",retentionDays[i]));
        }
    }

    private void ScheduleTutorialNotifications(List<Notifications.GameNotification> list)
    {
		string playerName = _playerCache.Name;

		List<string> icons = new List<string>{"🏋", "👊", "🏆", "🎾", "💪"};

		List<string> messageList = new List<string>();

		//These messages need a specific string.
		messageList.Add(LocalizationManager.Instance.GetLocalizedString("notification_tutorial_1", icons[0]));
		messageList.Add(LocalizationManager.Instance.GetLocalizedString("notification_tutorial_2", icons[1]));
		messageList.Add(LocalizationManager.Instance.GetLocalizedString("notification_tutorial_3", icons[2], icons[3]));
		messageList.Add(LocalizationManager.Instance.GetLocalizedString("notification_tutorial_4", icons[4]));

		// The delays are 5 minutes, 1 hour, 2 hours and 3600 minutes, which is 2.5 days. Each pass
		// removes one text, so this array must have no more entries than messageList.
		int[] timesInMinutes = { 5, 60, 120, 3600 };

		System.Random ran = new System.Random();

		// Each delay gets a text drawn at random from the remaining ones, and that text is then
		// removed, so every tutorial text is used exactly once in a random order.
		for (int i = 0; i < timesInMinutes.Length; ++i)
		{
			int index = ran.Next(messageList.Count);

			string title = messageList[index];
			string message = LocalizationManager.Instance.GetLocalizedString("notification_play_now", playerName);

			// The tutorial text goes into the title and the play-now text into the message.
			ScheduleNotification(list, title, message, DateTime.UtcNow.AddMinutes(timesInMinutes[i]), string.Format("TUTORIAL_UNFINISHED_{0}", timesInMinutes[i]));
			messageList.RemoveAt(index);
		}
    }
    
    private void ScheduleLeagueNotifications(List<Notifications.GameNotification> list)
    {
        var leagueEndedIcon = new List<string> { "👑", "🥇", "🏆", "🎾" };
        // The title is fixed English text with the four icons in order rather than a localized
        // string.
        string title =  String.Format("{0} {1} The league has ended! Check your results! {2} {3}", leagueEndedIcon[0], leagueEndedIcon[1], leagueEndedIcon[2], leagueEndedIcon[3] );

        string playerName = _playerCache.Name;
        string message = LocalizationManager.Instance.GetLocalizedString("notification_play_now", playerName);

        // Fires when the current league's remaining seconds run out.
        ScheduleNotification(list, title, message, DateTime.UtcNow.AddSeconds(_leagueCache.LeagueSecondsLeft()), "LEAGUE_ENDED");
    }

    private void ScheduleShopNotifications(List<Notifications.GameNotification> list)
    {
        // While the "shopSeen" preference is missing or 0, an extra shop reminder fires five
        // minutes from now.
        if(PlayerPrefs.GetInt("shopSeen", 0) == 0)
        {
            ScheduleNotification(list, LocalizationManager.Instance.GetLocalizedString("notification_shop_update_title"), LocalizationManager.Instance.GetLocalizedString("notification_shop_update_message1"), DateTime.UtcNow.AddMinutes(5), "SHOP_UPDATE");
        }

        // This reminder is always added, at the shop cache's expiration date, and both shop
        // reminders share the SHOP_UPDATE tag.
        ScheduleNotification(list, LocalizationManager.Instance.GetLocalizedString("notification_shop_update_title"), LocalizationManager.Instance.GetLocalizedString("notification_shop_update_message2"), _shopCache.ExpirationDate, "SHOP_UPDATE");
    }

    /// <summary>
    /// Only builds the entry and appends it; the fire date is stored as given.
    /// </summary>
    private void ScheduleNotification(List<Notifications.GameNotification> list, string title, string message, DateTime fireDate, string tag)
    {
        Notifications.GameNotification notif = new Notifications.GameNotification();
        notif.Title = title;
        notif.Message = message;
        notif.FireUtcDate = fireDate;
        notif.AnalyticsId = tag;

        list.Add(notif);
    }
}
