/*
 * Shows a newly earned card. The prize cell is filled while still unrevealed, AnimateView grows
 * the new-card label and then has the cell reveal the card, and a screen press goes to the stored
 * callback.
 */
using System;
using DG.Tweening;
using UI;
using UnityEngine;

#pragma warning disable 649

public class NewCardView : RegularView
{
    [SerializeField]
    private BagItemPrizeViewCell _cell;

    [SerializeField]
    private RectTransform _newCardLabel;

    private Action _pressedScreen;

    public void SetupCallback(Action pressedScreen)
    {
        _pressedScreen = pressedScreen;
    }

    public void SetupUnrevealed(string name, Sprite sprite, ItemRarity rarity, int level)
    {
        _cell.SetupUnrevealed(name, sprite, rarity, level);
    }

    public void SetupQuantities(int quantityEarned, int quantityOwned, int quantityNextLevel)
    {
        _cell.SetupQuantities(quantityEarned, quantityOwned, quantityNextLevel);
    }

    public void AnimateView()
    {
        Vector3 scaleFrom = Vector3.one * 0.4f;
        Vector3 scaleTo = Vector3.one * 1.1f;

        Sequence sequence = DOTween.Sequence();
        // A zero-duration tween snaps the label to 0.4 scale at once, so every run starts small,
        // then grows to 1.1 over 0.2 s before the reveal.
        sequence.Join(_newCardLabel.DOScale(scaleFrom, 0f));
        sequence.Append(_newCardLabel.DOScale(scaleTo, 0.2f));
        sequence.AppendCallback(() => _cell.RevealCardAnimated());
    }

    public void OnPressedScreen()
    {
        _pressedScreen();
    }
}
