/*
 * Two IGameplayMessageView implementations. The null one has methods that do nothing. The
 * MonoBehaviour writes the message into a Text component, reparents its own transform and toggles
 * its own GameObject.
 */
using BRIBEVEL.Modules;
using UnityEngine;
using UnityEngine.UI;

public class NullGameplayMessageView : IGameplayMessageView
{
    public void SetMessage(string message)
    {

    }

    public void SetParent(Transform transform)
    {

    }

    public void SetActive(bool active)
    {

    }
}

public class GameplayMessageView : MonoBehaviour, IGameplayMessageView
{
    [SerializeField] Text _textMessage;

    public void SetMessage(string message)
    {
        _textMessage.text = message;
    }

    public void SetParent(Transform transform)
    {
        // Passing false keeps the local position, rotation and scale relative to the new parent
        // instead of keeping its world placement.
        this.transform.SetParent(transform, false);
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

}
