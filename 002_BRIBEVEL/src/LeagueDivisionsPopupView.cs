/*
 * A popup that shows the outcome of a league change above the division list. Setup writes the
 * outcome message and builds the list at the given league type. AnimateChangeLeague then pops the
 * text in and starts the list's avatar move at the same moment. The exit button calls the stored
 * action, if one is set.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using BRIBEVEL.Modules;
using UnityEngine;
using UnityEngine.UI;

public class LeagueDivisionsPopupView : UI.RegularView
{
    [SerializeField]
    private float _colorDuration = 0.6f;
    [SerializeField]
    private LeagueDivisionsScrollView _divisionsScrollView;
    [SerializeField]
    private Text _outcomeText;
    [SerializeField]
    private Color _finalColor;

    private System.Action _exitAction;

    public void Setup(IList<LeagueInfoHolder> leagueInfos, string outcomeMessage, string type)
    {
        _outcomeText.text = outcomeMessage;
        _divisionsScrollView.Setup(leagueInfos, type);
    }

    public void SetupCallback(System.Action exitAction)
    {
        _exitAction = exitAction;
    }

    public void ExitClicked()
    {
        _exitAction?.Invoke();
    }

    /// <summary>
    /// The text starts at 2.4× scale with alpha 0.2. It shrinks to 1× over 0.4 s while its original
    /// colour returns over 0.6 s. The list animation is started right away and does not wait for
    /// the text.
    /// </summary>
    public void AnimateChangeLeague(string fromLeague, string toLeague)
    {
        var initialColor = _outcomeText.color;
        var startColor = _outcomeText.color;
        startColor.a = 0.2f;
        _outcomeText.color = startColor;

        _outcomeText.rectTransform.localScale = 2.4f * Vector3.one;

        var sequence = DOTween.Sequence();
        sequence.Append(_outcomeText.rectTransform.DOScale(1, 0.4f));
        sequence.Join(_outcomeText.DOColor(initialColor, 0.6f));
        _divisionsScrollView.AnimateChangeLeague(fromLeague, toLeague);
    }
}
