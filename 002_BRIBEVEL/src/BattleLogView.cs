/*
 * Shows the battle log as a scrolling list. Setup takes the converted entries, hides the loading
 * text or replaces it with a no-history message, then creates one cell per entry under the scroll
 * content and configures it. Close only forwards to the callback from SetCloseCallback, so it does
 * nothing until one is set.
 */
using System;
using System.Collections.Generic;
using BRIBEVEL.Modules;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class BattleLogView : CanvasView 
{
	[SerializeField] private ScrollRect _scrollRect;
	[SerializeField] private GameObject _cellPrefab;
	[SerializeField] private VerticalLayoutGroup _contentLayout;
	[SerializeField] private Text _loadingText;
	[SerializeField] private Image _spinner;

	private Action _closeCallback;

	private void Awake ()
	{
		_loadingText.text = LocalizationManager.Instance.GetLocalizedString("battlelog_loading");
	}

	public void SetCloseCallback(Action closeCallback)
	{
		_closeCallback = closeCallback;
	}

	public void Setup(IList<BattleLogData> entries, Action<string> replayClicked, Action<string> shareClicked, SafeClock clock)
	{
		if (entries.Count > 0)
		{
			_loadingText.gameObject.SetActive(false);
		}
		else
		{
			_loadingText.text = LocalizationManager.Instance.GetLocalizedString("battlelog_no_history");
		}
		
		_spinner.gameObject.SetActive(false);
		
		for (int i = 0; i < entries.Count; i++)
		{
			var entry = entries[i];
			// Elapsed seconds are clock.Now() minus the entry's creation time in Unix seconds,
			// truncated to int. An entry from an hour ago gives 3600, which
			// PrettyStringFromSeconds formats before the localized suffix is added.
			string timeAgo = MetagameUtil.PrettyStringFromSeconds((int)(clock.Now() - new DateTimeOffset(DateTime.Parse(entry.createdAt)).ToUnixTimeSeconds()))
				+ " " + LocalizationManager.Instance.GetLocalizedString("time_ago_label");
			string tourName = LocalizationManager.Instance.GetLocalizedString("tour_label", entry.tourNumber);

			GameObject cellInstance = Instantiate(_cellPrefab);
			var cell = cellInstance.GetComponent<BattleLogViewCell>();
			// Passing false keeps the prefab's local transform instead of preserving its world
			// position.
			cellInstance.transform.SetParent(_scrollRect.content, false);
			cell.SetupCommon(entry.matchReplayUrl, entry.playerTeamScore, entry.opponentTeamScore, entry.playerTeamTrophies,
               entry.opponentTeamTrophies, entry.playerTeamName, entry.opponentTeamName, tourName, timeAgo,
               entry.matchTrophiesReward, entry.matchCoinsReward, entry.isForfeit, entry.playerDeck,
               entry.opponentDeck, replayClicked, shareClicked);

         // SetupCommon must run first, because SetupWin and SetupDefeat read the forfeit flag it
         // stores.
         if (entry.victory) cell.SetupWin();
         else cell.SetupDefeat();
         
         // Replay is offered only when the entry is flagged valid, was recorded with this exact
         // app version and has a non-empty URL.
         if (entry.isValidReplay && (entry.gameplayVersion == Application.version) && !string.IsNullOrEmpty(entry.matchReplayUrl)) 
	        cell.ShowReplay();
         else 
	         cell.HideReplay();
		}
	}

	public void Close()
	{
		_closeCallback?.Invoke();
	}
}
