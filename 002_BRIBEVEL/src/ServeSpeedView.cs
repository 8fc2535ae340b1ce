/*
 * Shows a serve's speed as an animated label. For the player's own serve it is anchored to the
 * bottom centre of its parent; for the opponent's serve it is anchored to the top centre, 65 units
 * down.
 */
using UnityEngine;
using UnityEngine.UI;

public class ServeSpeedView : MonoBehaviour, IServeSpeedView 
{
    [SerializeField] private Animator _animator;
    [SerializeField] private Text _textSpeedValue;

    public void SetServeSpeed(float speed, bool myServe)
    {
        if (myServe)
        {
            RectTransform baseTransform = GetComponent<RectTransform>();

            // Pivot and anchors move together, so anchoredPosition is measured from the same edge;
            // the x offset is kept.
            baseTransform.pivot = new Vector2(0.5f, 0f);
            baseTransform.anchorMax = new Vector2(0.5f, 0f);
            baseTransform.anchorMin = new Vector2(0.5f, 0f);

            baseTransform.anchoredPosition = new Vector2(baseTransform.anchoredPosition.x, 0f);
        }
        else
        {
            RectTransform baseTransform = GetComponent<RectTransform>();

            baseTransform.pivot = new Vector2(0.5f, 1f);
            baseTransform.anchorMax = new Vector2(0.5f, 1f);
            baseTransform.anchorMin = new Vector2(0.5f, 1f);

            baseTransform.anchoredPosition = new Vector2(baseTransform.anchoredPosition.x, -65f);
        }

        gameObject.SetActive(true);
        // Multiplying by 3.6 converts metres per second to km/h; for example, 25 m/s prints "90.0
        // km/h".
        _textSpeedValue.text = string.Format("{0:F1} km/h", speed * 3.6f);
        _animator.Play(0);
    }

    public void SetParent(Transform parent)
    {
        // worldPositionStays is false, so the view keeps its local layout when reparented under
        // the canvas.
        transform.SetParent(parent, false);
    }
}
