/*
 * An end-of-practice panel that shows the score and highscore text and relays home and retry
 * presses to the callbacks stored by Setup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PracticeEndView : MonoBehaviour
{
	[SerializeField] Text _textScore;
    [SerializeField] Text _textHighscore;

    private Action _homeCallback;
	private Action _retryCallback;

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Setup(Action homeCallback, Action retryCallback)
	{
		_homeCallback = homeCallback;
		_retryCallback = retryCallback;
	}

    public void SetupHighscore(int highscore)
    {
        // Example: a highscore of 42 renders as "Highscore: 42".
        _textHighscore.text = string.Format("Highscore: {0}", highscore.ToString());
    }

    public void SetupScore(int score)
	{
		_textScore.text = score.ToString();
	}

	public void PressedHome()
	{
		// There is no null check here or in PressedRetry, so Setup must store both callbacks
		// before either button is pressed.
		_homeCallback();
	}

	public void PressedRetry()
	{
		_retryCallback();
	}
}
