/*
 * Drives the battle-log screen. Present asks the battle-log client for the history. On success the
 * entries are converted to BattleLogData, with each deck mapped to per-type sprite, level and
 * rarity colour, and passed to cwb.Setup along with the replay and share handlers; on failure an
 * error popup is shown. A replay fetched after a click reaches the caller only through the
 * callback stored by Setup.
 */
using System.Collections.Generic;
using System;
using Maestro.Metagame;
using UI;
using UnityEngine;

public class BattleLogViewController : ViewControllerImplementation<BattleLogView>
{
	private MetagameBattleLogClient _battleLogClient;
	private ReplayClient _replayClient;
	private ViewControllerFactory _viewControllerFactory;
	private SceneWireframe _wireframe;
	private ItemConfigCollection _itemConfigCollection;
	private ItemAssetsFactory _itemAssetsFactory;
	private IMetagamePlayerCacheReadonly _playerCache;

	private Action<Replay> _replayCallback;
	private SafeClock _clock;
	private string _localHash;
	
	public BattleLogViewController (BattleLogView viewPrefab, ReplayClient replayClient, MetagameBattleLogClient battleLogClient, 
		ViewControllerFactory viewControllerFactory, SceneWireframe sceneWireframe, ItemConfigCollection itemConfigCollection,
		ItemAssetsFactory itemAssetsFactory, IMetagamePlayerCacheReadonly playerCache, SafeClock clock, string localHash) : base(viewPrefab)
	{
		_replayClient = replayClient;
		_battleLogClient = battleLogClient;
		_viewControllerFactory = viewControllerFactory;
		_wireframe = sceneWireframe;
		_itemConfigCollection = itemConfigCollection;
		_itemAssetsFactory = itemAssetsFactory;
		_playerCache = playerCache;
		_clock = clock;
		_localHash = localHash;
	}
	
	public override void Present()
	{
		_battleLogClient.GetBattleLogs((IList<BattleLogEntry> history) =>
		{
			PopulateUI(history);
		}, (string errorCode, SimpleJson.JsonObject errorData) =>
		{
			// The popup's only button both dismisses and destroys it, so each failure creates and
			// disposes of its own popup.
			Debug.LogError("FAIL");
			
			var popup = _viewControllerFactory.CreateGenericPopupViewController();
			popup.Setup("Error", "An error occurred while fecthing battle log");
			popup.SetupSingleButton("OK", () =>
			{
				popup.DismissViewController();
				popup.Destroy();
			});
			
			PresentViewController(popup);
		});
	}

	private async void PopulateUI(IList<BattleLogEntry> history)
	{
		IList<BattleLogData> logs = ConvertBattleLogsToUIData(history);
		cwb.Setup(logs, ReplayClicked, ShareClicked, _clock);
	}

	public override void Dismiss()
	{
		
	}

	public void Setup(Action closeCallback, Action<Replay> replayCallback)
	{
		_replayCallback = replayCallback;
		cwb.SetCloseCallback(closeCallback);
	}
	
	private void ReplayClicked(string matchReplayUrl)
	{
		// The fetch sends the stored local hash along with the URL. Errors go to the wireframe's
		// message display instead of the replay callback.
		_replayClient.GetReplay(matchReplayUrl, _localHash, replay => { ReplayReceived(replay); }, error =>
		{
			_wireframe.ShowMessage("Error retrieving replay: " + error);
		});
	}

	private void ReplayReceived(Replay replay)
	{
		_replayCallback?.Invoke(replay);
	}

	private void ShareClicked(string replayURL)
	{
		// Builds a deep link from the replay's file name and the player's public id, then opens
		// the native share sheet with it and the social share address.
		string filename = ParseFilenameFromReplayURL ( replayURL );
		string deepLink = $"tennisclash://replay/{filename}/{_playerCache.PublicId}";
		var share = new NativeShare();
		share.SetTitle("Share a replay");
		share.SetText(string.Format("Check out my replay from Tennis Clash: {0}\n\nIf you don't have Tennis Clash yet, get it now: {1}", deepLink, Defines.socialShareURL));
		share.Share();
	}

	/// <summary>
	/// Takes the last path segment and cuts it at the first dot: "replays/abc.bin" gives "abc" and
	/// "x/a.b.c" gives "a". A URL with no slash is used whole.
	/// </summary>
	private string ParseFilenameFromReplayURL ( string replayURL ) 
	{
		string [] splitted = replayURL.Split ( '/' );
		return splitted [ splitted.Length - 1 ].Split ( '.' ) [ 0 ];
	}

	private IList<BattleLogData> ConvertBattleLogsToUIData(IList<BattleLogEntry> battleLogs)
	{
		// Produces one output per input, in the same order, with capacity preallocated from the
		// input count.
		IList<BattleLogData> result = new List<BattleLogData> (battleLogs.Count);

		foreach (var log in battleLogs)
		{
			IDictionary<ItemType, BattleLogItemUsedInfo> playerDeck = GetDeck(log.playerDeck);
			IDictionary<ItemType, BattleLogItemUsedInfo> opponentDeck = GetDeck(log.opponentDeck);
			
			result.Add(new BattleLogData(log.matchReplayUrl, log.tourNumber, log.victory, log.isForfeit, 
				log.playerTeamScore, log.opponentTeamScore, log.playerTeamName, log.opponentTeamName, 
				log.playerTeamTrophies, log.opponentTeamTrophies, playerDeck, opponentDeck, log.matchCoinsReward, 
				log.matchTrophiesReward, log.createdAt, log.gameplayVersion, log.isValidReplay));
		}
		
		return result;
	}

	/// <summary>
	/// Each item's config supplies its type and rarity colour, and the assets factory supplies its
	/// sprite. Only the first item of each type is kept, so a later item whose type is already in
	/// the deck is dropped.
	/// </summary>
	private IDictionary<ItemType, BattleLogItemUsedInfo> GetDeck( IList<BattleLogItem> itemList )
	{
		IDictionary<ItemType, BattleLogItemUsedInfo> deck = new Dictionary<ItemType, BattleLogItemUsedInfo> ();
		foreach ( BattleLogItem item in itemList )
		{
			var itemInfo = this._itemConfigCollection.GetItemConfig ( item.id ).MetagameInfo;
			var itemUsedInfo = new BattleLogItemUsedInfo ( null , item.level , itemInfo.Rarity.GetUIBorderColor () );
			var sprite = _itemAssetsFactory.GetItemSprite ( item.id );
			itemUsedInfo.SetSprite ( sprite );
			if ( !deck.ContainsKey ( itemInfo.Type ) )
			{
				deck.Add ( itemInfo.Type , itemUsedInfo );
			}
		}
		return deck;
	}
}
