/*
 * Gameplay UI root that gives its UI camera and accepts views as children.
 */
using UnityEngine;

public interface IGameplayBasicView {
    Camera UICamera();
    void SetViewAsChild(GameObject view);
}
