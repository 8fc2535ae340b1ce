/*
 * Canvas view that exposes its camera and adopts other objects as children while keeping their
 * local layout.
 */
using UI;
using UnityEngine;

public class GameplayBasicView : CanvasView, IGameplayBasicView
{
    public Camera UICamera()
    {
        return Camera;
    }

    public void SetViewAsChild(GameObject view)
    {
        view.transform.SetParent(transform, false);
    }
}
