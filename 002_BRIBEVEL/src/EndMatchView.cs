/*
 * Drives the end-of-match screen: it shows both players' names, faces and scores, picks the winner
 * or defeat styling, and animates the coin pool into the winner's prize label. The controller
 * calls Setup first, because that creates the expression handler map that SetupExpressionHandler
 * and SetupResults use. SetupResults then builds the currency animator that Present starts. When
 * the coins finish, the optional rematch button fades in, and 0.3s later the currency-done
 * callback fires. DOTween sequences tagged "rematch_button" let HideRematchButton cancel a fade-in
 * that is still running.
 */
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EndMatchView : RegularView
{
	[SerializeField]
	GameObject backgroundWinner;
	[SerializeField]
	GameObject backgroundDefeat;
	[SerializeField]
	Text labelTitle;
	[SerializeField]
	Text labelYourName;
	[SerializeField]
	Text labelOpponentName;
	[SerializeField]
	Image imageCircleWinnerYou;
	[SerializeField]
	Image imageCircleWinnerOpponent;
	[SerializeField]
	Image imageFaceYou;
	[SerializeField]
	Image imageFaceOpponent;
	[SerializeField]
	CanvasGroup layoutYou;
	[SerializeField]
	CanvasGroup layoutOpponent;
	[SerializeField]
	CanvasGroup tapToContinueCanvas;
	[SerializeField]
	CanvasGroup rematchCanvasGroup;
	[SerializeField]
	Button rematchButton;
	[SerializeField]
	Text labelPrizeYou;
	[SerializeField]
	Text labelPrizeOpponent;
	[SerializeField]
	Text labelTrophiesYou;
	[SerializeField]
	Image imageBag;
	[SerializeField]
	GameObject imageEmptyBag;
	[SerializeField]
	Text lblYouScore;
	[SerializeField]
	Text lblOpponentScore;
	[SerializeField]
	GameObject playerRewardSector;
	[SerializeField]
	GameObject oppRewardSector;
	[SerializeField]
	Text playerMsgText;
	[SerializeField]
	Text opponentMsgText;
	[SerializeField]
	Image imageCoinsOpponent;
	[SerializeField]
	Image imageCoinsYou;
	[SerializeField]
	Text labelCoinsPool;
	[SerializeField]
	CurrencyAnimationBehaviour currencyAnimatorPrefab;
	[SerializeField]
	Sprite forfeitIcon;

	bool _playerWon;
	Action _tapToContinueCallback;
	Action _rematchCallback;
	Action _onCurrencyAnimationDoneCallback;
	/// <summary>
	/// Created in SetupResults and set to null by its own completion callback, so OnDestroy only
	/// destroys an animator whose coins never finished.
	/// </summary>
	CurrencyAnimationBehaviour currencyAnimator;

	/// <summary>
	/// Keyed by the publicId passed to SetupExpressionHandler; it is created in Setup, so calls
	/// made before Setup hit a null map.
	/// </summary>
	Dictionary<int, ExpressionHandler> _expressionHandlers;

	void Awake()
	{
		// Starts with the rematch button invisible and not clickable, and both message balloons
		// hidden.
		HideRematchElements();
	}

	void OnDestroy()
	{
		if (null != currencyAnimator)
		{
			Destroy(currencyAnimator.gameObject);
			currencyAnimator.Cleanup();
		}
	}

	public void ShowPlayerMessageBalloon(string message)
	{
		ShowMessageBallon(playerMsgText, message);
	}

	public void ShowOpponentMessageBalloon(string message)
	{
		ShowMessageBallon(opponentMsgText, message);
	}

	public void SetCallbacks(Action rematchCallback, Action tapToContinueCallback, Action onCurrencyAnimationDoneCallback)
	{
		_rematchCallback = rematchCallback;
		_tapToContinueCallback = tapToContinueCallback;
		_onCurrencyAnimationDoneCallback = onCurrencyAnimationDoneCallback;
	}

	public void Setup(string playerName, string opponentName, Sprite playerImage, Sprite opponentImage)
	{
		labelYourName.text = playerName;
		labelOpponentName.text = opponentName;

		imageFaceYou.sprite = playerImage;
		imageFaceOpponent.sprite = opponentImage;

		_expressionHandlers = new Dictionary<int, ExpressionHandler>();
	}

	public void SetupResults(EndMatchPlayerResult myResult, EndMatchPlayerResult opponentResult, Sprite bagSprite, bool displayRematchButton)
	{
		
		if (myResult.Forfeited)
		{
			_expressionHandlers[1].SetupForfeitBubble(forfeitIcon);
		}
		else if (opponentResult.Forfeited)
		{
			_expressionHandlers[2].SetupForfeitBubble(forfeitIcon);
		}

		bool hasWon = (!myResult.Forfeited && myResult.Score > opponentResult.Score) || opponentResult.Forfeited;

		labelYourName.text = myResult.PlayerName;
		labelOpponentName.text = opponentResult.PlayerName;

		if (hasWon)
		{
			labelTitle.text = "WINNER";
		}
		else
		{
			labelTitle.text = "DEFEAT";
		}

		imageCircleWinnerYou.gameObject.SetActive(hasWon);
		imageCircleWinnerOpponent.gameObject.SetActive(!hasWon);
		
		backgroundWinner.gameObject.SetActive(hasWon);
		backgroundDefeat.gameObject.SetActive(!hasWon);

		labelPrizeYou.gameObject.SetActive(hasWon);
		playerRewardSector.gameObject.SetActive(hasWon);
		oppRewardSector.gameObject.SetActive(!hasWon);

		labelTrophiesYou.text = "+" + myResult.TrophiesDiff.ToString("N0");

		lblYouScore.text = myResult.Score.ToString("N0");
		lblOpponentScore.text = opponentResult.Score.ToString("N0");

		imageEmptyBag.SetActive(bagSprite == null);
		imageBag.gameObject.SetActive(bagSprite != null);
		imageBag.sprite = bagSprite;

		// Stored before CreateCurrencyAnimation, which reads it to choose the pool size and the
		// direction the coins fly.
		_playerWon = hasWon;

		transform.SetAsLastSibling();

		currencyAnimator = CreateCurrencyAnimation(myResult, opponentResult);
		// The rematch button is shown only when requested, so in the other case the currency-done
		// callback is never reached.
		currencyAnimator.SetCompletionCallback(() =>
			{
				if (displayRematchButton)
				{
					ShowRematchElements();
				}

				Destroy(currencyAnimator.gameObject);
				currencyAnimator = null;
			});
	}

	/// <summary>
	/// Needs SetupResults first, since it uses the animator created there. The loser's side fades
	/// to 35% alpha over 2s while the winner's side goes to full.
	/// </summary>
	public void Present()
	{
		if (_playerWon)
		{
			layoutOpponent.DOFade(0.35f, 2f);
			layoutYou.DOFade(1f, 2f);
		}
		else
		{
			layoutYou.DOFade(0.35f, 2f);
			layoutOpponent.DOFade(1f, 2f);
		}

		// The extra half step puts the coin animation just in front of this view.
		currencyAnimator.SetDepth(GetDepth() + 0.5f);
		currencyAnimator.RunCoins();
	}

	public void ShowTapToContinue()
	{
		tapToContinueCanvas.gameObject.SetActive(true);

		var sequence = DOTween.Sequence()
							  .Append(tapToContinueCanvas.DOFade(0.4f, .5f))
							  .Append(tapToContinueCanvas.DOFade(1, .5f));

		// A loop count of -1 pulses the prompt from full alpha to 0.4 and back, once per second,
		// with no end.
		sequence.SetLoops(-1);
		sequence.Play();
	}

	public void HideTapToContinue()
	{
		tapToContinueCanvas.gameObject.SetActive(false);
	}

	public void Rematch()
	{
		_rematchCallback();
	}

	public void HideRematchButton()
	{
		// Kills any running show or hide sequence with the same id, so a hide pressed mid fade-in
		// wins. Input is disabled at the start, and the button is deactivated after the 0.3s fade.
		DOTween.Kill("rematch_button");

		var sequence = DOTween.Sequence();
		sequence.SetId("rematch_button");

		sequence.OnStart(() => { rematchCanvasGroup.interactable = false; });
		sequence.OnComplete(() => { rematchButton.gameObject.SetActive(false); });
		sequence.Join(rematchCanvasGroup.DOFade(0f, 0.3f));
	}

	public void TapToContinue()
	{
		_tapToContinueCallback();
	}

	public void SetupExpressionHandler(int publicId, ExpressionHandler expressionHandler, bool isPlayer)
	{
		if (isPlayer)
		{
			MatchEndPlayerBubblePositionCalculator positionCalculator = new MatchEndPlayerBubblePositionCalculator();
			// The bubble is placed against the parent of the winner circle for that side; the
			// view's own parent must carry a CanvasScaler.
			positionCalculator.Setup(imageCircleWinnerYou.transform.parent.GetComponent<RectTransform>());
			expressionHandler.SetPositionCalculator(positionCalculator);
		}
		else
		{
			MatchEndOpponentBubblePositionCalculator positionCalculator = new MatchEndOpponentBubblePositionCalculator();
			positionCalculator.Setup(imageCircleWinnerOpponent.transform.parent.GetComponent<RectTransform>());
			expressionHandler.SetPositionCalculator(positionCalculator);
		}

		expressionHandler.SetParent(transform);
		expressionHandler.SetReferenceResolution(transform.parent.GetComponent<CanvasScaler>().referenceResolution);

		_expressionHandlers[publicId] = expressionHandler;
	}

	public void ShowEmoji(int publicId, string emojiId)
	{
		_expressionHandlers[publicId].SetupEmojiBubble(emojiId);
	}

	public void ShowSpeech(int publicId, string speechId)
	{
		_expressionHandlers[publicId].SetupSpeechBubble(speechId);
	}

	/// <summary>
	/// On a win the pool is CoinsDiff and the coins fly toward my prize label; on a loss it is
	/// twice the loss, so a CoinsDiff of -50 gives a pool of 100 that flies to the opponent's
	/// label. Each step moves coins from the pool to the destination: with a step of 10, a pool of
	/// 100 becomes 90 and the destination shows 10.
	/// </summary>
	CurrencyAnimationBehaviour CreateCurrencyAnimation(EndMatchPlayerResult myResult, EndMatchPlayerResult opponentResult)
	{
		int poolAmount = 0;
		Vector3 animationStartPosition;

		Text labelDestination = null;

		if (_playerWon)
		{
			poolAmount = (int)myResult.CoinsDiff;
			animationStartPosition = imageCoinsYou.transform.position;

			labelDestination = labelPrizeYou;
		}
		else
		{
			poolAmount = Math.Abs(2 * (int)myResult.CoinsDiff);
			animationStartPosition = imageCoinsOpponent.transform.position;

			labelDestination = labelPrizeOpponent;
		}

		labelCoinsPool.text = poolAmount.ToString("N0");
		labelPrizeYou.text = 0.ToString("N0");
		labelPrizeOpponent.text = 0.ToString("N0");

		int winnerPool = 0;

		var currencyAnimator = GameObject.Instantiate(currencyAnimatorPrefab);

		currencyAnimator.Setup(poolAmount, labelCoinsPool.transform.position, animationStartPosition,
			(step, position) =>
			{
				poolAmount -= step;
				winnerPool += step;

				labelCoinsPool.text = poolAmount.ToString("N0");
				labelDestination.text = winnerPool.ToString("N0");
			});

		return currencyAnimator;
	}

	/// <summary>
	/// The balloon is the text's grandparent. It starts at 0.1 scale, overshoots up to full size in
	/// 0.2s, then gets a short punch.
	/// </summary>
	void ShowMessageBallon(Text textBalloon, string message)
	{
		textBalloon.text = message;

		Sequence sequence = DOTween.Sequence();

		sequence.OnStart(() => 
			{
					textBalloon.transform.parent.parent.gameObject.SetActive(true);
					textBalloon.transform.parent.parent.localScale = new Vector3(0.1f, 0.1f, 0.1f);
			});
		
		sequence.Join(textBalloon.transform.parent.parent.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack));
		sequence.Append(textBalloon.transform.parent.parent.DOPunchScale(0.1f * Vector3.one, 0.2f, 10, 1f));
	}


	void ShowRematchElements()
	{
		var sequence = DOTween.Sequence();
		sequence.SetId("rematch_button");

		sequence.OnStart(()=> 
			{
				rematchButton.gameObject.SetActive(true);
				rematchCanvasGroup.alpha = 0f;

				rematchCanvasGroup.interactable = false;
				rematchCanvasGroup.blocksRaycasts = false;
			});
		sequence.Append(rematchCanvasGroup.DOFade(1f, 0.3f));
		// Interaction is enabled only once the fade ends. The currency-done callback waits a
		// further 0.3s, so rematch messages appear after the button.
		sequence.OnComplete (()=> 
		{
			DOTween.Sequence().AppendInterval(0.3f).AppendCallback(()=>
			{
				_onCurrencyAnimationDoneCallback();
			});

			rematchCanvasGroup.interactable = true;
			rematchCanvasGroup.blocksRaycasts = true;
		});
	}

	void HideRematchElements()
	{
		rematchButton.gameObject.SetActive(false);
		rematchCanvasGroup.alpha = 0f;

		rematchCanvasGroup.interactable = false;
		rematchCanvasGroup.blocksRaycasts = false;

		playerMsgText.transform.parent.parent.gameObject.SetActive(false);
		opponentMsgText.transform.parent.parent.gameObject.SetActive(false);
	}
}
