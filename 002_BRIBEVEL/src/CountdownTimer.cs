/*
 * Shows an integer countdown in a UI Text that Setup points at a camera and attaches to a followed
 * transform. Reading Countdown parses the text, so int.Parse throws if the text is not a whole
 * number.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountdownTimer : MonoBehaviour, ICountdownTimer
{
    [SerializeField]
    private Text _text;
    [SerializeField]
    private Billboard _billboard;
    [SerializeField]
    private FollowTransformPosition _follow;

    public int Countdown { get => int.Parse(_text.text); set => _text.text = value.ToString(); }
    public bool Visible { get => _text.gameObject.activeSelf; set => _text.gameObject.SetActive(value); }

    public void Setup(Transform cameraTransform, Transform followTransform)
    {
        _billboard.LookTransform = cameraTransform;
        _follow.Target = followTransform;
    }
}
