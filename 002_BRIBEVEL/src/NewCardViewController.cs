/*
 * Connects the new-card view's screen press to a dismissal callback chosen by the caller, and
 * starts the reveal animation when presented.
 */
using System;
using UI;
using UnityEngine;

public class NewCardViewController : ViewControllerImplementation<NewCardView>
{
    private Action _dismissCallback;

    public NewCardViewController(NewCardView viewPrefab) : base(viewPrefab)
    {
        cwb.SetupCallback(OnPressedScreen);
    }

    public override void Dismiss()
    {
    }

    public override void Present()
    {
        cwb.AnimateView();
    }

    public void SetupDismissCallback(Action dismissCallback)
    {
        // Replaces every callback added before. AddDismissCallback appends to the delegate
        // instead, so call this one first when combining them.
        _dismissCallback = dismissCallback;
    }

    public void AddDismissCallback(Action dismissCallback)
    {
        _dismissCallback += dismissCallback;
    }

    public void SetupUnrevealed(string name, Sprite sprite, ItemRarity rarity, int level)
    {
        cwb.SetupUnrevealed(name, sprite, rarity, level);
    }

    public void SetupQuantities(int quantityEarned, int quantityOwned, int quantityNextLevel)
    {
        cwb.SetupQuantities(quantityEarned, quantityOwned, quantityNextLevel);
    }

    private void OnPressedScreen()
    {
        // Throws a NullReferenceException if neither setup method stored a callback before the
        // press.
        _dismissCallback();
    }
}
