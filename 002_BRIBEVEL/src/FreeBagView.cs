/*
 * Shows up to two free bags, each becoming ready once MetagameUtil.SecondsToCollect reports zero
 * or fewer seconds left on its timestamp under the SafeClock. Update calls Tick every frame, and
 * Tick toggles the open-now and empty panels, tints the bag images, refreshes the countdown label
 * and starts or pauses bounce animations. It decides what to animate by comparing the new count of
 * ready bags with the previous one stored in _currentAmount. Awake builds the paused looping
 * DOTween sequences and records resting positions; Setup supplies the clock, timestamps and click
 * action that Tick and ClickedFreeBag use.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FreeBagView : MonoBehaviour {
	[SerializeField] Text _labelNextIn = default;
	[SerializeField] RectTransform _rectOpenNow = default;
	[SerializeField] RectTransform _rectEmpty = default;
	[SerializeField] Image _imageLeftBag = default;
	[SerializeField] Image _imageRightBag = default;

	Action _onClick;
	long _timeToNext;
	long _timeToFarthest;
	Sequence _mySequenceOne;
	Sequence _mySequenceTwo;
	int _currentAmount;
	float _initialBagOneY;
	float _initialBagTwoY;
	SafeClock _clock;

	void Awake() {
		CreateAnimations();
		// Resting Y positions are restored when a bounce is paused, so a bag stopped mid-move does
		// not stay displaced.
		_initialBagOneY = _imageRightBag.rectTransform.anchoredPosition.y;
		_initialBagTwoY = _imageLeftBag.rectTransform.anchoredPosition.y;
	}

	public void Setup(long timeToNext, long timeToFarthest, Action onClick, SafeClock clock) {
		_clock = clock;
		_onClick = onClick;
		_timeToFarthest = timeToFarthest;
		_timeToNext = timeToNext;
		Tick();
	}

	void Tick() {
		// Ready counts as 1: with the next bag due and the farthest 300 seconds away, amount is 1.
		var bagOneAvailable = MetagameUtil.SecondsToCollect(_timeToNext, _clock) > 0 ? 0 : 1;
		var bagTwoAvailable = MetagameUtil.SecondsToCollect(_timeToFarthest, _clock) > 0 ? 0 : 1;
		var amount = bagOneAvailable + bagTwoAvailable;

		Color activeColor = new Color(1, 1, 1, 1);
		Color inactiveColor = new Color(0, 0, 0, 0.4f);
		_rectOpenNow.gameObject.SetActive(amount > 0);
		_rectEmpty.gameObject.SetActive(amount == 0);
		// The right bag lights for one ready bag, the left only when both are ready.
		_imageLeftBag.color = amount >= 2 ? activeColor : inactiveColor;
		_imageRightBag.color = amount >= 1 ? activeColor : inactiveColor;

		var secondsNextIn = MetagameUtil.SecondsToCollect(_timeToNext, _clock);
		_labelNextIn.text = MetagameUtil.PrettyStringFromSeconds(secondsNextIn);

		// Animations react only to changes in the count: leaving 0 starts the right bag, reaching
		// 2 starts the left.
		if (amount != 0 && _currentAmount == 0) {
			StartAnimationOnRightBag();
		}

		if (amount == 2 && _currentAmount <= 1) {
			StartAnimationOnLeftBag();
		}

		// Dropping from 2 to 1 stops the left bag and from 1 to 0 the right; a drop straight from
		// 2 to 0 matches neither branch.
		if (amount == 1 && _currentAmount == 2) {
			PauseAndRestoreBagTwo();
		}	

		if (amount == 0 && _currentAmount == 1) {
			PauseAndRestoreBagOne();
		}	

		if (_timeToNext > 0) {
			_labelNextIn.text = MetagameUtil.PrettyStringFromSeconds(secondsNextIn);
		}

		_currentAmount = amount;
	}

	public void ClickedFreeBag() {
		_onClick();
	}

    void Update() {
		Tick();
    }

	void StartAnimationOnRightBag() {
		_mySequenceOne.Play();
	}

	void StartAnimationOnLeftBag() {
		_mySequenceTwo.Play();
	}

	void CreateAnimations() {
		_mySequenceOne = DOTween.Sequence();
        // Each loop is wait, rise 10 over 0.1s, bounce down over 0.5s, wait; both total 2.6s
        // (0.8+0.6+1.2 and 1.3+0.6+0.7), so the left bag bounces 0.5s after the right.
        _mySequenceOne.Append(_imageRightBag.transform.DOLocalMoveY(10f, 0.1f).SetRelative());
        _mySequenceOne.Append(_imageRightBag.transform.DOLocalMoveY(-10, 0.5f).SetEase(Ease.OutBounce).SetRelative());
        _mySequenceOne.PrependInterval(0.8f);
		_mySequenceOne.AppendInterval(1.2f);
		// Loops forever but stays paused until Tick starts it.
		_mySequenceOne.SetLoops(-1);
		_mySequenceOne.Pause();

		_mySequenceTwo = DOTween.Sequence();
        _mySequenceTwo.Append(_imageLeftBag.transform.DOLocalMoveY(10f, 0.1f).SetRelative());
        _mySequenceTwo.Append(_imageLeftBag.transform.DOLocalMoveY(-10, 0.5f).SetEase(Ease.OutBounce).SetRelative());
        _mySequenceTwo.PrependInterval(1.3f);
		_mySequenceTwo.AppendInterval(0.7f);
		_mySequenceTwo.SetLoops(-1);
		_mySequenceTwo.Pause();
	}

	void PauseAndRestoreBagOne() {
		_mySequenceOne.Pause();
		_imageRightBag.rectTransform.anchoredPosition = new Vector2(_imageRightBag.rectTransform.anchoredPosition.x, _initialBagOneY);
	}

	void PauseAndRestoreBagTwo() {
		_mySequenceTwo.Pause();
		_imageLeftBag.rectTransform.anchoredPosition = new Vector2(_imageLeftBag.rectTransform.anchoredPosition.x, _initialBagTwoY);
	}
}
