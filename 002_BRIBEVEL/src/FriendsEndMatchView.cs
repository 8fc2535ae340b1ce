/*
 * Shows the end-of-match result screen for a two-player friend match. Setup fills in names and
 * faces and resets the expression handler table. SetupResults picks winner or defeat visuals and
 * stores the outcome, which Present then uses to fade the loser's side. Expression handlers are
 * registered per public id and later pop emoji or speech bubbles over either player.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UI;
using System;
using System.Collections.Generic;

public class FriendsEndMatchView : RegularView {

    #region Editor Variables
    [SerializeField] GameObject backgroundWinner;
    [SerializeField] GameObject backgroundDefeat;
    [SerializeField] Text labelTitle;
    [SerializeField] Text labelYourName;
    [SerializeField] Text labelOpponentName;
    [SerializeField] Image imageCircleWinnerYou;
    [SerializeField] Image imageCircleWinnerOpponent;
    [SerializeField] Image imageFaceYou;
    [SerializeField] Image imageFaceOpponent;
    [SerializeField] CanvasGroup layoutYou;
    [SerializeField] CanvasGroup layoutOpponent;
    [SerializeField] CanvasGroup tapToContinueCanvas;

    // Player Results
    [SerializeField] Text lblYouScore;
    [SerializeField] Text lblOpponentScore;
    #endregion

    #region Variables

    /// <summary>
    /// Set by SetupResults and read by Present; it is false until then, so Present without results
    /// fades as a defeat.
    /// </summary>
    bool _playerWon;

    Action _tapToContinueCallback;
    /// <summary>
    /// Created in Setup, so Setup must run before SetupExpressionHandler, ShowEmoji or ShowSpeech.
    /// </summary>
    Dictionary<int, ExpressionHandler> _expressionHandlers;
    #endregion

    #region API

    #region Public Methods
    public void SetCallbacks (Action tapToContinueCallback) {
        _tapToContinueCallback = tapToContinueCallback;
    }
    
    public void Setup(string playerName, string opponentName, Sprite playerImage, Sprite opponentImage) {

        labelYourName.text = playerName;
        labelOpponentName.text = opponentName;

        imageFaceYou.sprite = playerImage;
        imageFaceOpponent.sprite = opponentImage;
        _expressionHandlers = new Dictionary< int, ExpressionHandler>();

    }

    public void SetupResults (EndMatchPlayerResult myResult, EndMatchPlayerResult opponentResult, bool displayRematchButton) {
        // Only a strictly greater score wins: equal scores count as a defeat, e.g. 1200 vs 1200
        // shows "DEFEAT".
        bool playerWon = myResult.Score > opponentResult.Score;

        labelYourName.text = myResult.PlayerName;
        labelOpponentName.text = opponentResult.PlayerName;

        if (playerWon) {
            labelTitle.text = "WINNER";
        } else {
            labelTitle.text = "DEFEAT";
        }
        imageCircleWinnerYou.gameObject.SetActive(playerWon);
        imageCircleWinnerOpponent.gameObject.SetActive(!playerWon);

        backgroundWinner.gameObject.SetActive(playerWon);
        backgroundDefeat.gameObject.SetActive(!playerWon);

        // "N0" prints no decimals and uses the current culture's group separators, e.g. 12345
        // becomes "12,345" in English.
        lblYouScore.text = myResult.Score.ToString("N0");
        lblOpponentScore.text = opponentResult.Score.ToString("N0");

        _playerWon = playerWon;

        // Moves the view to the end of its parent's children so it draws over its siblings.
        transform.SetAsLastSibling();
    }

    public void Present() {
        if (_playerWon) {
            // Over two seconds the loser's side dims to 35% alpha and the winner's side becomes
            // fully opaque.
            layoutOpponent.DOFade(0.35f, 2f);
            layoutYou.DOFade(1.0f, 2f);
        } else {
            layoutYou.DOFade(0.35f, 2f);
            layoutOpponent.DOFade(1.0f, 2f);
        }
    }

    public void ShowTapToContinue() {

        tapToContinueCanvas.gameObject.SetActive(true);

        Sequence s = DOTween.Sequence();

        // Fades to 0.4 alpha in half a second, back to 1 in half a second, and repeats without end
        // (-1 loops).
        s.Append ( tapToContinueCanvas.DOFade(0.4f, 1f/2f)).Append(tapToContinueCanvas.DOFade(1f, 1f/2f)).SetLoops(-1);
        s.Play();
    }

    public void HideTapToContinue() {
        tapToContinueCanvas.gameObject.SetActive(false);
    }

    public void TapToContinue() {
        // Throws if SetCallbacks was never called.
        _tapToContinueCallback();
    }

    public void SetupExpressionHandler (int publicId, ExpressionHandler expressionHandler, bool isPlayer) {
        if (isPlayer) {
            MatchEndPlayerBubblePositionCalculator positionCalculator = new MatchEndPlayerBubblePositionCalculator();
            // Bubbles are placed relative to the container holding each player's winner circle.
            positionCalculator.Setup(imageCircleWinnerYou.transform.parent.GetComponent<RectTransform>());
            expressionHandler.SetPositionCalculator(positionCalculator);
        } else {
            MatchEndOpponentBubblePositionCalculator positionCalculator = new MatchEndOpponentBubblePositionCalculator();
            positionCalculator.Setup(imageCircleWinnerOpponent.transform.parent.GetComponent<RectTransform>());
            expressionHandler.SetPositionCalculator(positionCalculator);
        }

        expressionHandler.SetParent (transform);


        // Expects a CanvasScaler on the view's parent, whose reference resolution the handler uses
        // for bubble placement.
        expressionHandler.SetReferenceResolution(transform.parent.GetComponent<CanvasScaler>().referenceResolution);
        // Replaces any handler already stored under the same id.
        _expressionHandlers[publicId] = expressionHandler;
    }

    public void ShowEmoji (int publicId, string emojiId) {

        // Throws KeyNotFoundException when no handler was registered for publicId.
        _expressionHandlers[publicId].SetupEmojiBubble(emojiId);

    }

    public void ShowSpeech (int publicId, string speechId) {

        _expressionHandlers[publicId].SetupSpeechBubble(speechId);

    }

    #endregion

    #endregion

}
