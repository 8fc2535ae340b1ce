/*
 * Drives the end-of-replay results screen. Setup fills in names and faces. SetupResults picks the
 * winner or defeat visuals and stores the outcome. Present then animates from that stored outcome,
 * so SetupResults must run before Present. A tap is passed on to the callback given through
 * SetCallbacks.
 */
using System;
using DG.Tweening;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class EndReplayMatchView : RegularView
{
    [SerializeField]
    private GameObject backgroundWinner;
    [SerializeField]
    private GameObject backgroundDefeat;
    
    [SerializeField]
    private Text labelTitle;
    [SerializeField]
    private Text labelYourName;
    [SerializeField]
    private Text labelOpponentName;
    [SerializeField]
    private Image imageCircleWinnerYou;
    [SerializeField]
    private Image imageCircleWinnerOpponent;
    [SerializeField]
    private Image imageFaceYou;
    [SerializeField]
    private Image imageFaceOpponent;

    [SerializeField] 
    private CanvasGroup layoutYou;
    [SerializeField] 
    private CanvasGroup layoutOpponent;
    [SerializeField] 
    private CanvasGroup tapToContinueCanvas;
    
    [SerializeField]
    private Text lblYouScore;
    [SerializeField]
    private Text lblOpponentScore;

    /// <summary>
    /// Outcome saved by SetupResults for Present to read. If SetupResults was never called it stays
    /// false, and Present shows the defeat fade.
    /// </summary>
    private bool _playerWon;
    private Sequence lblSequence;

    private Action _tapToContinueCallback;

    public void SetCallbacks(Action tapToContinueCallback)
    {
        _tapToContinueCallback = tapToContinueCallback;
    }
    
    public void Setup(string playerName, string opponentName, Sprite playerImage, Sprite opponentImage)
    {
        labelYourName.text = playerName;
        labelOpponentName.text = opponentName;
        imageFaceYou.sprite = playerImage;
        imageFaceOpponent.sprite = opponentImage;
    }

    public void SetupResults(int playerTeamScore, int opponentTeamScore)
    {      
        // A tie counts as a loss: 2 vs 2 gives false, so the title reads DEFEAT.
        bool playerWon = playerTeamScore > opponentTeamScore;

        if (playerWon)
        {
            labelTitle.text = "WINNER";
        }
        else
        {
            labelTitle.text = "DEFEAT";
        }
        
        imageCircleWinnerYou.gameObject.SetActive(playerWon);
        imageCircleWinnerOpponent.gameObject.SetActive(!playerWon);
        backgroundWinner.gameObject.SetActive(playerWon);
        backgroundDefeat.gameObject.SetActive(!playerWon);
        
        // N0 gives whole numbers with the culture's group separators, so 12345 shows as 12,345
        // under an English culture.
        lblYouScore.text = playerTeamScore.ToString("N0");
        lblOpponentScore.text = opponentTeamScore.ToString("N0");

        _playerWon = playerWon;
    }

    public void Present()
    {
        // The losing side fades to 35% opacity and the winner to full opacity, both over two
        // seconds.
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

        lblSequence = DOTween.Sequence();
        lblSequence.Append(tapToContinueCanvas.DOFade(0.4f, 0.5f))
            .Append(tapToContinueCanvas.DOFade(1.0f, 0.5f));

        // A loop count of -1 repeats forever. Each pass dims the tap prompt to 0.4 and back to 1,
        // taking one second in total.
        lblSequence.SetLoops(-1, LoopType.Restart);
        lblSequence.Play();
    }
    
    public void TapToContinue()
    {
        // Throws NullReferenceException if SetCallbacks was not called first.
        _tapToContinueCallback();
    }
}
