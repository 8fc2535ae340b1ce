/*
 * One queued UI notice: how long it stays shown, its type for deduplication, and the actions run
 * when it starts and when it finishes.
 */
using System;

public class UIMessageWrapper
{
    public float ExposureTime;
    public Action OnStartAction;
    public Action OnCompleteAction;
    public UIMessageType MessageType;


    public UIMessageWrapper(float exposureTime, UIMessageType type, Action onStartAction, Action onCompleteAction)
    {
        ExposureTime = exposureTime;
        OnStartAction = onStartAction;
        OnCompleteAction = onCompleteAction;
        MessageType = type;
    }
}
