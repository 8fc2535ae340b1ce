using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the victory bag: the victories won out of those it needs, and its countdown until the bag
/// can open. It can be clicked once both are met.
/// </summary>
public class VictoryBagView : MonoBehaviour {
	[SerializeField] Text _labelVictories = default;
	[SerializeField] Text _labelNextIn = default;
	[SerializeField] RectTransform _rectOpenNow = default;
	[SerializeField] Slider _sliderVictories = default;

	Action _onClick;
	int _victories;
	int _victoriesToUnlock;
	long _unlockAt;
	SafeClock _clock;

	public void Setup(int victories, int victoriesToUnlock, long unlockAt, Action onClick, SafeClock clock) {
		_victories = victories;
		_victoriesToUnlock = victoriesToUnlock;
		_unlockAt = unlockAt;
		_onClick = onClick;
		_clock = clock;
		_labelVictories.text = Mathf.Min(victories, victoriesToUnlock) + "/" + victoriesToUnlock;
		_sliderVictories.value = victoriesToUnlock > 0 ? Mathf.Clamp01((float)victories / victoriesToUnlock) : 1f;
		Tick();
	}

	void Tick() {
		if (_clock == null) {
			return;
		}
		var secondsToCollect = MetagameUtil.SecondsToCollect(_unlockAt, _clock);
		_labelNextIn.text = MetagameUtil.PrettyStringFromSeconds(secondsToCollect);
		_labelNextIn.gameObject.SetActive(secondsToCollect > 0);
		_rectOpenNow.gameObject.SetActive(secondsToCollect <= 0 && _victories >= _victoriesToUnlock);
	}

	public void ClickedVictoryBag() {
		_onClick();
	}

	void Update() {
		Tick();
	}
}
