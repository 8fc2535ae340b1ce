/*
 * Renders one battle-log row. SetupCommon fills the labels, stores the URL, the forfeit flag and
 * the click actions, and builds the card views for both decks. SetupWin or SetupDefeat must come
 * after it because they read the stored forfeit flag. ShowReplay or HideReplay toggles the replay
 * button, and the click handlers pass the stored URL to the supplied actions.
 */
using System.Collections.Generic;
using System;
using BRIBEVEL.Modules;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class BattleLogViewCell : MonoBehaviour
{
	[SerializeField] private Text _labelState;
	[SerializeField] private Text _labelScore;
	[SerializeField] private GameObject _forfeitPlayer;
	[SerializeField] private GameObject _forfeitOpponent;
	[SerializeField] private Text _labelTour;
	[SerializeField] private Text _labelTimeAgo;
	[SerializeField] private Text _labelPlayerName;
	[SerializeField] private Text _labelPlayerTrophies;
	[SerializeField] private Text _labelOpponentName;
	[SerializeField] private Text _labelOpponentTrophies;
	[SerializeField] private Text _labelCoins;
	[SerializeField] private Text _labelTrophies;
	[SerializeField] private Image _playerTeam;
	[SerializeField] private Image _opponentTeam;
	[SerializeField] private Color _bgVictoryColor;
	[SerializeField] private Color _bgDefeatColor;
	[SerializeField] private RectTransform _rectPlayerCharacterPlaceholder;
	[SerializeField] private RectTransform _rectPlayerStringPlaceholder;
	[SerializeField] private GameObject _playerGridDeckHolder;
	[SerializeField] private RectTransform _rectOpponentCharacterPlaceholder;
	[SerializeField] private RectTransform _rectOpponentStringPlaceholder;
	[SerializeField] private GameObject _opponentGridDeckHolder;
	[SerializeField] private Image _imageBackground;
	[SerializeField] private GameObject _itemPrefab;
	[SerializeField] private GameObject _replayButtonHolder;

	/// <summary>
	/// Set by SetupCommon and read by SetupWin and SetupDefeat to decide which side gets the
	/// forfeit marker.
	/// </summary>
	private bool _isForfeit;
	private bool _isVictoryLog;
	private string _matchReplayUrl;
	private Action<string> _replayAction;
	private Action<string> _shareAction;
	private Action _copyPlayerDeck;
	private Action _copyOpponentDeck;
     
	/// <summary>
	/// Victory styling uses fixed RGB label colours and the serialized victory background. On a
	/// forfeit the opponent side is marked and the player's marker is hidden.
	/// </summary>
	public void SetupWin()
	{
		_labelState.text = LocalizationManager.Instance.GetLocalizedString("victory_label");
		_labelState.color = new Color(76 / 255f, 135 / 255f, 0 / 255f);

		_labelPlayerName.color = new Color(12 / 255f, 61 / 255f, 101 / 255f);
		_labelOpponentName.color = new Color(12 / 255f, 61 / 255f, 101 / 255f);

		_imageBackground.color = _bgVictoryColor;
		_forfeitPlayer.SetActive(false);
		_forfeitOpponent.SetActive(_isForfeit);
	}

	/// <summary>
	/// Mirror of SetupWin for a defeat: on a forfeit the player side is marked and the opponent's
	/// marker is hidden.
	/// </summary>
	public void SetupDefeat()
	{
		_labelState.text = LocalizationManager.Instance.GetLocalizedString("defeat_label");
		_labelState.color = new Color(255 / 255f, 46 / 255f, 46 / 255f);

		_labelPlayerName.color = Color.white;
		_labelOpponentName.color = Color.white;

		_imageBackground.color = _bgDefeatColor;
		_forfeitOpponent.SetActive(false);
		_forfeitPlayer.SetActive(_isForfeit);
	}

	public void SetupCommon(string matchReplayUrl, int playerScore, int opponentScore, int playerTrophies, int opponentTrophies, string playerName,
		string opponentName, string tourName, string timeAgo, int deltaTrophies,  int deltaCoins, bool isForfeit,
		IDictionary<ItemType, BattleLogItemUsedInfo> deckUsedPlayer, IDictionary<ItemType, BattleLogItemUsedInfo> deckUsedOpponent,
		Action<string> replayAction, Action<string> shareAction = null, Action copyPlayerDeck = null, Action copyOpponentDeck = null)
	{
		_matchReplayUrl = matchReplayUrl;
		// The score reads player first, so scores of 3 and 1 give "3 - 1".
		_labelScore.text = $"{playerScore} - {opponentScore}";
		_labelPlayerTrophies.text = $"{playerTrophies}";
		_labelOpponentTrophies.text = $"{opponentTrophies}";
		_labelPlayerName.text = playerName;
		_labelOpponentName.text = opponentName;
		_labelTour.text = tourName;
		_labelCoins.text = deltaCoins.ToString();
		_labelTimeAgo.text = timeAgo;
		_labelTrophies.text = deltaTrophies.ToString();
		_isForfeit = isForfeit;

		_replayAction = replayAction;
		_shareAction = shareAction;
		_copyOpponentDeck = copyOpponentDeck;
		_copyPlayerDeck = copyPlayerDeck;

		// Each call adds new item instances without removing existing children, so setting up the
		// same cell twice duplicates its decks.
		SetupItems(deckUsedPlayer, _rectPlayerCharacterPlaceholder, _rectPlayerStringPlaceholder, _playerGridDeckHolder.transform);
		SetupItems(deckUsedOpponent, _rectOpponentCharacterPlaceholder, _rectOpponentStringPlaceholder, _opponentGridDeckHolder.transform);
	}

	/// <summary>
	/// Walks MetagameUtil.DeckOrder rather than the dictionary, so cards appear in that order.
	/// Types missing from the deck, or absent from DeckOrder, are skipped. The character card and
	/// the string card each go into their own placeholder, pinned top-left with a (0,1) pivot at
	/// the origin. Every other type goes into the grid, and parenting with false keeps the prefab's
	/// local values.
	/// </summary>
	private void SetupItems( IDictionary<ItemType, BattleLogItemUsedInfo> deckUsed, Transform characterTransform, Transform stringTransform, Transform gridTransform )
	{
		foreach ( ItemType type in MetagameUtil.DeckOrder )
		{
			if ( deckUsed.ContainsKey(type) )
			{
				var tempItem = Instantiate(_itemPrefab);
				var itemCardCell = tempItem.GetComponent<BattleLogItemViewCell>();
				var itemData = deckUsed[ type ];

				if ( type.Equals ( ItemType.CHARACTER ) || type.Equals ( ItemType.STRING ))
				{
					if ( type.Equals ( ItemType.CHARACTER ) )
					{
						tempItem.transform.SetParent ( characterTransform , false );
						tempItem.GetComponent<RectTransform> ().pivot = new Vector2 ( 0f , 1f );
						tempItem.GetComponent<RectTransform> ().anchoredPosition = new Vector2 ( 0f , 0f );
						itemCardCell.SetupCharacter ( itemData.cardImage, itemData.rarityColor, itemData.cardLevel );
					}
					else
					{
						tempItem.transform.SetParent ( stringTransform , false );
						tempItem.GetComponent<RectTransform> ().pivot = new Vector2 ( 0f , 1f );
						tempItem.GetComponent<RectTransform> ().anchoredPosition = new Vector2 ( 0f , 0f );
						// Only the string card gets a fixed 70 by 76 size inside its placeholder.
						tempItem.GetComponent<RectTransform> ().sizeDelta = new Vector2 ( 70f , 76f );
						itemCardCell.SetupString ( itemData.cardImage );
					}
				}
				else
				{
					tempItem.transform.SetParent ( gridTransform , false );
					itemCardCell.SetupItem ( itemData.cardImage, itemData.rarityColor, itemData.cardLevel );
				}
			}
		}
	}

	public void ShowReplay()
	{
		_replayButtonHolder.SetActive(true);
	}

	public void HideReplay()
	{
		_replayButtonHolder.SetActive(false);
	}

	/// <summary>
	/// BattleLogView supplies no copy actions, so for its cells these clicks do nothing.
	/// </summary>
	public void CopyPlayerDeckClicked()
	{
		_copyPlayerDeck?.Invoke();
	}

	public void CopyOpponentDeckClicked()
	{
		_copyOpponentDeck?.Invoke();
	}
	
	/// <summary>
	/// Both handlers pass the URL stored by SetupCommon. When no action was supplied, the
	/// null-conditional call does nothing.
	/// </summary>
	public void ShareClicked()
	{
		_shareAction?.Invoke(_matchReplayUrl);
	}

	public void ReplayClicked()
	{
		_replayAction?.Invoke(_matchReplayUrl);
	}
}
