/*
 * Thin controller for the tutorial dialog view. Present and Dismiss do nothing, and the setup,
 * next-text and dismiss-callback calls pass straight through to the view.
 */
using UI;
using Spine.Unity;
using System;
using UnityEngine.UI;
using BRIBEVEL.Modules;

public class TutorialDialogViewController : ViewControllerImplementation<TutorialDialogView>
{

    public TutorialDialogViewController(TutorialDialogView viewPrefab)
    : base(viewPrefab)
    {
    }

    public override void Present()
    {
    }

    public override void Dismiss()
    {
    }

    public void Setup(string dialogTitle, Action onDismiss){
        _view.Setup(dialogTitle, onDismiss);
    }

    public void SetNextText(string nextText)
    {
        _view.SetNextText(nextText);
    }

    public void SetDismissCallback(Action onDismissCallback)
    {
        _view.SetDismissCallback(onDismissCallback);
    }
}
