/*
 * Wraps an UpgradeItemView. Setup and the dismiss callback are passed straight through. Present
 * starts the animation, so Setup must come first. Dismiss does nothing.
 */
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeItemViewController : ViewControllerImplementation<UpgradeItemView>
{
    public UpgradeItemViewController(UpgradeItemView viewPrefab) : base(viewPrefab)
    {
    }

    public void SetDismissCallback(Action dissmissCallback)
    {
        _view.SetDismissCallback(dissmissCallback);
    }

    public void Setup(string itemName, Sprite itemSprite, ItemRarity rarity, int level, int quantityNextLevel, string typeName, IList<UpgradeAttributeData> attributeDatas)
    {
        _view.Setup(itemName, itemSprite, rarity, level, quantityNextLevel, typeName, attributeDatas);
    }

    public override void Present()
    {
        _view.StartAnimation();
    }

    public override void Dismiss()
    {
        
    }
}
