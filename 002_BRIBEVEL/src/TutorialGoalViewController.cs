/*
 * Wraps the tutorial goal view. Present and Dismiss are empty, and Setup hands the goal text and
 * dismiss callback directly to the view.
 */
using UI;
using Spine.Unity;
using System;
using UnityEngine.UI;
using BRIBEVEL.Modules;

public class TutorialGoalViewController : ViewControllerImplementation<TutorialGoalView>
{
    private Action _onDismissCallback;

    public TutorialGoalViewController(TutorialGoalView viewPrefab)
    : base(viewPrefab)
    {
    }

    public override void Present()
    {
    }

    public override void Dismiss()
    {
    }

    public void Setup(string goal, Action onDismissCallback){
        _view.Setup(goal, onDismissCallback);
    }
}
