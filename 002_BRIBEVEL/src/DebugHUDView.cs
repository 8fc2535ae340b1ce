/*
 * Shows debug text by setting the label and activating this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugHUDView : MonoBehaviour
{
    [SerializeField]
    private Text _textDebug;

    public void Show(string text )
    {
        _textDebug.text = text;
        gameObject.SetActive(true);
    }
}
