/*
 * Provides two scoreboard views. The null one ignores every call and returns a new
 * NullStaminaView. The MonoBehaviour shows names, scores, a serve indicator and two stamina bars.
 * It is also its own IStaminaView. The skip and forfeit buttons are activated only when their
 * callbacks are set. Each frame it spins whichever serve dot is visible.
 */
using System;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class NullGameplayScores : IGameplayScoresView
{
    public void SetParent(Transform transform)
    {
    }

    public void Setup(string homeName, string visitorName)
    {
    }

    public void SetupScore(string homeScore, string visitorScore)
    {
    }

    public void SetupForfeitButton(Action forfeitCallback)
    {
    }

    public void SetupSkipCallback(Action skipCallback)
    {
    }

    public void SetService(bool isHome)
    {
    }

    public void ShowScores()
    {
    }

    public void HideScores()
    {
    }

    public IStaminaView GetStaminaView()
    {
        return new NullStaminaView();
    }
}

public class GameplayScoresView : MonoBehaviour, IGameplayScoresView, IStaminaView
{

    /// <summary>
    /// Degrees per second for the serve dot's spin around y.
    /// </summary>
    [SerializeField] private int _ballAnimationSpeed = 500;
    [SerializeField] Text _textHomeScore;
    [SerializeField] Text _textVisitorScore;
    [SerializeField] Text _textHomeName;
    [SerializeField] Text _textVisitorName;
    [SerializeField] GameObject _dotServeHome;
    [SerializeField] GameObject _dotServeVisitor;
    [SerializeField] Animator _animator;

    [SerializeField] Image _staminaHome;
    [SerializeField] Image _staminaAway;
    
    [SerializeField] GameObject _skipButton;
    [SerializeField] GameObject _forfeitButton;
    Action _OnSkipCallback;
    Action _OnForfeitCallback;

    /// <summary>
    /// Each update resets the colour to green, so a warning from SetHomeStaminaLow lasts only until
    /// the next stamina value. Image clamps fillAmount to 0..1.
    /// </summary>
    public void SetHomeStamina(float homeStamina)
    {
        _staminaHome.fillAmount = homeStamina;
        _staminaHome.color = Color.green;
    }

    public void SetAwayStamina(float awayStamina)
    {
        _staminaAway.fillAmount = awayStamina;
        _staminaAway.color = Color.green;
    }

    public void SetHomeStaminaLow()
    {
        _staminaHome.color = Color.red;
    }

    public void SetAwayStaminaLow()
    {
        _staminaAway.color = Color.red;
    }

    public void SetParent(Transform transform)
    {
        this.transform.SetParent(transform, false);
    }

    /// <summary>
    /// Setting the names also makes the whole scoreboard active.
    /// </summary>
    public void Setup(string homeName, string visitorName)
    {
        _textHomeName.text = homeName;
        _textVisitorName.text = visitorName;
        gameObject.SetActive(true);
    }

    public void SetupScore(string homeScore, string visitorScore)
    {
        _textHomeScore.text = $"{homeScore}";
        _textVisitorScore.text = $"{visitorScore}";
    }

    public void SetupForfeitButton(Action forfeitCallback)
    {
        _OnForfeitCallback = forfeitCallback;
        _forfeitButton.SetActive(true);
    }

    public void SetupSkipCallback(Action skipCallback)
    {
        _skipButton.SetActive(true);
        _OnSkipCallback = skipCallback;
    }

    public void OnSkip()
    {
        // Invoked with no null check, so SetupSkipCallback must run first; OnForfeit likewise
        // depends on SetupForfeitButton.
        _OnSkipCallback();
    }

    public void OnForfeit()
    {
        _OnForfeitCallback();
    }

    /// <summary>
    /// Exactly one serve dot is visible at a time.
    /// </summary>
    public void SetService(bool isHome)
    {
        _dotServeHome.SetActive(isHome);
        _dotServeVisitor.SetActive(!isHome);
    }

    public void ShowScores()
    {
        return;
    }

    public void HideScores()
    {
        return;
    } 

    public IStaminaView GetStaminaView()
    {
        return this;
    }

    private void Update()
    {
        if (_dotServeHome.activeInHierarchy)
        {
            // The two dots spin in opposite directions. At speed 500 and deltaTime 0.02, each
            // turns 10 degrees per frame.
            RotateGameObjectTowardsY(_dotServeHome, -1);
        }
        if (_dotServeVisitor.activeInHierarchy)
        {
            RotateGameObjectTowardsY(_dotServeVisitor, 1);
        }
    }

    private void RotateGameObjectTowardsY(GameObject go, int factor)
    {
        // The angle is rebuilt from the current Euler angles each frame, leaving x and z as read.
        go.transform.eulerAngles = new Vector3(go.transform.eulerAngles.x,
            go.transform.eulerAngles.y + Time.deltaTime * factor * _ballAnimationSpeed, go.transform.eulerAngles.z);
    }
}
