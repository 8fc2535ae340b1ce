/*
 * Animator state behaviour that runs a one-shot callback when its state exits.
 * SetStateExitCallback arms the callback, and OnStateExit invokes it and then clears it.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class EndCallbackBehaviour : StateMachineBehaviour
{
    private Action _exitCallback;
    
    public void SetStateExitCallback(Action exitCallback)
    {
        _exitCallback = exitCallback;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (_exitCallback != null)
        {
            _exitCallback.Invoke();
        }
        // The callback is cleared even when null, so later exits do nothing until a new callback
        // is set.
        _exitCallback = null;
    }
}
