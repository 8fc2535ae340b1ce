/*
 * Shows progress on two tutorial goals. Each goal has a mask that widens in proportion to
 * progress, a label filled from a format string and a gray/green check. Setup stores the goal
 * counts and formats. The Update methods resize the masks and rewrite the labels.
 * FirstGoalComplete finishes goal one and reveals goal two's label at 0, and SecondGoalComplete
 * finishes goal two.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameplayTutorialProgressView : MonoBehaviour
{
    [SerializeField] RectTransform _progressMask1;
    [SerializeField] RectTransform _progressMask2;
    [SerializeField] Image _ball1;
    [SerializeField] Image _ball2;
    [SerializeField] Image _checkGreen1;
    [SerializeField] Image _checkGray1;
    [SerializeField] Image _checkGreen2;
    [SerializeField] Image _checkGray2;
    [SerializeField] Text _scoreLabel;
    [SerializeField] Text _shotsLabel;

    int _firstGoal;
    int _secondGoal;
    string _firstGoalText;
    string _secondGoalText;
    string _firstGoalCompleteText;
    string _secondGoalCompleteText;

    /// <summary>
    /// Mask widths, in rect units, for a completed goal.
    /// </summary>
    float _scoreMaskWidth = 374.41f;
    float _shotsMaskWidth = 310.5f;

    public void Setup(int firstGoal, string firstGoalText, string firstGoalCompleteText, int secondGoal, string secondGoalText, string secondGoalCompleteText)
    {
        _firstGoal = firstGoal;
        _firstGoalText = firstGoalText;
        _firstGoalCompleteText = firstGoalCompleteText;
        _secondGoal = secondGoal;
        _secondGoalText = secondGoalText;
        _secondGoalCompleteText = secondGoalCompleteText;
    }

    public void UpdateFirstGoal(int score)
    {
        // Example: score 250 with goal 1000 gives 0.25 * 374.41 ≈ 93.6. The value is not clamped,
        // so a score above the goal makes the mask wider than full, and a zero goal gives Infinity
        // or NaN.
        float newWidth = ((float)score / (float)_firstGoal) * _scoreMaskWidth;
        _progressMask1.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, newWidth);

        // The format receives the score as {0} and the goal as {1}.
        _scoreLabel.text = string.Format(_firstGoalText, score, _firstGoal);
    }

    public void UpdateSecondGoal(int strongShots)
    {
        // Example: 2 strong shots of 4 gives 0.5 * 310.5 = 155.25.
        float newWidth = ((float)strongShots / (float)_secondGoal) * _shotsMaskWidth;
        _progressMask2.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, newWidth);

        _shotsLabel.text = string.Format(_secondGoalText, strongShots, _secondGoal);
    }

    public void FirstGoalComplete()
    {
        _progressMask1.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, _scoreMaskWidth);
        _ball1.color = Color.white;
        _checkGreen1.gameObject.SetActive(true);
        _checkGray1.gameObject.SetActive(false);
        // The completion format gets only the goal, as {0}.
        _scoreLabel.text = string.Format(_firstGoalCompleteText, _firstGoal);
        // The same light green marks both completed labels.
        _scoreLabel.color = new Color(0.439f, 1f, 0f);

        // The second goal's label is shown only from this point, starting at 0 of its goal.
        _shotsLabel.text = string.Format(_secondGoalText, 0, _secondGoal);
        _shotsLabel.gameObject.SetActive(true);
    }

    public void SecondGoalComplete()
    {
        _progressMask2.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, _shotsMaskWidth);
        _ball2.color = Color.white;
        _checkGreen2.gameObject.SetActive(true);
        _checkGray2.gameObject.SetActive(false);
        _shotsLabel.text = string.Format(_secondGoalCompleteText, _secondGoal);
        _shotsLabel.color = new Color(0.439f, 1f, 0f);
    }
}
