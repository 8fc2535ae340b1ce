/*
 * Main menu screen that exposes its bag views and play-button state to outside code and forwards
 * button clicks to callbacks supplied through Setup. The play and can't-play buttons are shown as
 * alternatives, and league arrows reflect a rank change. Setup must run before any click handler,
 * since each handler invokes its stored callback directly.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuView : UI.RegularView {

	[SerializeField] Sprite homeIcon;
    [SerializeField] BagViewCell[] bagCells;
	[SerializeField] VictoryBagView _victoryBagView;
	[SerializeField] FreeBagView _freeBagView;
	[SerializeField] Animator _playButtonAnimator;
	[SerializeField] GameObject _buttonPlay;
	[SerializeField] GameObject _buttonCantPlay;
	[SerializeField] GameObject _leagueUpArrow;
	[SerializeField] GameObject _leagueDownArrow;
	[SerializeField] List<GameObject> _hideTillAfter1stMatch;
	
	/// <summary>
	/// The bool tells the name-change handler whether it was opened as the tutorial (true) or by a
	/// normal click (false).
	/// </summary>
	System.Action<bool> _changePlayerNameCallback;
	System.Action<int> _openRankingCallback;
	System.Action _openBattleLogCallback;
	System.Action _onPlayCallback;
	System.Action _onCantPlayCallback;

	public void Setup(string highscore,
		System.Action<bool> changePlayerNameCallback,
		System.Action<int> openRankingCallback,
		System.Action openBattleLogCallback,
		System.Action onPlayCallback,
		System.Action onCantPlayCallback
	) {
		_changePlayerNameCallback = changePlayerNameCallback;
		_openRankingCallback = openRankingCallback;
		_openBattleLogCallback = openBattleLogCallback;
		_onPlayCallback = onPlayCallback;
		_onCantPlayCallback = onCantPlayCallback;
    }

	public VictoryBagView GetVictoryBagView() {
		return _victoryBagView;
	}

	public FreeBagView GetFreeBagView() {
		return _freeBagView;
	}

    public BagViewCell GetMatchBagViewAtIndex(int index) {
        return bagCells[index];
    }

	public void HideUITillAfter1stMatch() {
		// Deactivates everything listed in _hideTillAfter1stMatch; nothing here turns them back
		// on.
		foreach(var o in _hideTillAfter1stMatch) {
			o.SetActive(false);
		}
	}

	public void CallAttentionToPlayButton() {
		// Sets the animator's CallAttention flag; nothing here clears it.
		_playButtonAnimator.SetBool("CallAttention", true);
	}

	public void ShowChangeNameTutorial() {
		_changePlayerNameCallback(true);
	}

	public void Play() {
		_onPlayCallback();
	}

	public void CantPlay() {
		_onCantPlayCallback();
	}

	public void EnablePlayButton() {
		_buttonPlay.SetActive(true);
		_buttonCantPlay.SetActive(false);
	}

	public void DisablePlayButton() {
		_buttonPlay.SetActive(false);
		_buttonCantPlay.SetActive(true);
	}
    
	public void ChangePlayerName() {
        _changePlayerNameCallback(false);
	}

	public Sprite GetIcon() {
		return homeIcon;
	}

	public void OnRankingClicked() {
		// The ranking callback is always opened with argument 0 from this button.
		_openRankingCallback(0);
	}

	public void OnHistoryClicked() {
		_openBattleLogCallback();
	}

    public Vector3 GetBagPosition(int index) {
        return bagCells[index].transform.position;
    }

	public Vector3 GetPlayButtonPosition() {
        return _buttonPlay.transform.position;
    }

	public void SetLeaguePositionVariation(int positionsDelta) {
		// A negative delta shows the up arrow, a positive one the down arrow, and zero hides both.
		if(positionsDelta < 0) {
			_leagueUpArrow.SetActive(true);
			_leagueDownArrow.SetActive(false);
		} else if(positionsDelta > 0) {
			_leagueUpArrow.SetActive(false);
			_leagueDownArrow.SetActive(true);
		} else {
			_leagueUpArrow.SetActive(false);
			_leagueDownArrow.SetActive(false);
		}
	}
}
