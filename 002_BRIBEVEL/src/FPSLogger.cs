/*
 * Writes frames per second every frame, as 1 / Time.smoothDeltaTime with one decimal.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSLogger : MonoBehaviour
{
    [SerializeField]
    private Text _text;

    private void Update()
    {
        _text.text = string.Format("{0:0.0}fps", 1f / (Time.smoothDeltaTime));
    }
}
