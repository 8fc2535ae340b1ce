/*
 * Stores the countdown as the text of a UI Text and parses it back when read. Visibility maps to
 * that text object's active flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountdownTimerView : MonoBehaviour, ICountdownTimer
{
    [SerializeField]
    private Text _countdownText;

    public int Countdown
    {
        // Throws a FormatException if the text holds anything other than an integer.
        get { return int.Parse(_countdownText.text); }
        set { _countdownText.text = value.ToString(); }
    }

    public bool Visible
    {
        get { return _countdownText.gameObject.activeSelf; }
        set { _countdownText.gameObject.SetActive(value); }
    }
}
