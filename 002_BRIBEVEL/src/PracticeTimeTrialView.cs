/*
 * A time-trial HUD showing the remaining time rounded up to whole seconds and a highscore. It also
 * shows a score that animates towards each new value. The exit button relays to OnExitCallback.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PracticeTimeTrialView : MonoBehaviour
{
    public Action OnExitCallback;

    [SerializeField] float _scoreAnimationTime;

    [SerializeField] Text _textTime;
    [SerializeField] Text _textScore;
    [SerializeField] Text _textHighscore;
    [SerializeField] GameObject _exitButton;
    private int _currentScore;

	public void Dismiss()
	{
		gameObject.SetActive(false);
	}

    public void SetupHighscore(int highscore)
    {
        _textHighscore.text = string.Format("Highscore: {0}", highscore.ToString());
    }

    public void SetupTime(float time)
	{
        // Rounds up, so 2.1 seconds shows 3, and 0 appears only once the time reaches zero or
        // below.
        int threshold = Mathf.CeilToInt(time);
        _textTime.text = threshold.ToString();
	}

	public void SetupScore(int score)
	{
        // An unchanged score does nothing. A new score cancels any running count and animates from
        // the previous target, so the text can jump from an in-between number to that target
        // first.
        if(_currentScore != score)
        {
            StopAllCoroutines();
            StartCoroutine(AnimateScore(_currentScore, score));
            _currentScore = score;
        }
	}

    public void SetExitButtonEnabled(bool enabled)
    {
        _exitButton.SetActive(enabled);
    }

    public void OnExit()
    {
        // OnExitCallback must be assigned before the exit button is used, because it is invoked
        // without a null check.
        OnExitCallback();
    }

    /// <summary>
    /// Lerps once per frame over _scoreAnimationTime seconds and truncates to int; for example, 0
    /// to 10 over 1 second shows 5 at 0.5 seconds. The final assignment lands on the exact target,
    /// and a non-positive duration skips the loop.
    /// </summary>
    private IEnumerator AnimateScore(int initialScore, int finalScore)
    {
        float animationInitTime = Time.time;
        while (Time.time - animationInitTime < _scoreAnimationTime)
        {
            float normTime = (Time.time - animationInitTime) / _scoreAnimationTime;
            _textScore.text = ((int)Mathf.Lerp(initialScore, finalScore, normTime)).ToString();
            yield return null;            
        }
        
        _textScore.text = finalScore.ToString();
    }
}
