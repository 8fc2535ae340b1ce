/*
 * Shows a tutorial goal text and runs the callback given to Setup when OnDismiss is invoked.
 */
using UI;
using System;
using UnityEngine.UI;
using JetBrains.Annotations;
using UnityEngine;

public class TutorialGoalView : CanvasView
{

    [SerializeField]
    private Text _goal;

    private Action _onDismissCallback;
    public void Setup(string goal, Action onDismissCallback)
    {
        _goal.text = goal;
        _onDismissCallback = onDismissCallback;
    }

    public void OnDismiss()
    {
        _onDismissCallback();
    }

}
