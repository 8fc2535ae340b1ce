/*
 * View for one gameplay message: its text, parent Transform and visibility.
 */
using UnityEngine;

public interface IGameplayMessageView
{
    void SetMessage(string message);
    void SetParent(Transform transform);
    void SetActive(bool active);
}
