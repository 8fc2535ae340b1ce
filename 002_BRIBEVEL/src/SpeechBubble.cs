/*
 * A speech bubble whose root, background and pointer triangle are laid out by one of three
 * orientation setups and then shown with ShowText. While active, Update runs an optional callback
 * every frame, so its owner can keep repositioning the bubble, for instance through SetAnchor.
 * SetScale scales only the background, so the triangle and root keep their size.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeechBubble : MonoBehaviour 
{
    [SerializeField] private RectTransform _root;
    [SerializeField] private RectTransform _triangle;
    [SerializeField] private RectTransform _background;
    [SerializeField] private Text _message;

    private System.Action _updatePosition = null;

    public void SetUpdatePositionCallback(System.Action updatePosition)
    {
        _updatePosition = updatePosition;
    }

	public void SetAnchor(Vector2 anchor)
	{
        _root.anchoredPosition = anchor;
	}

	public void SetScale(float scale)
	{
        _background.localScale = new Vector3(scale, scale, 1);
	}
	
	public void ShowText(string message)
	{
		_message.text = message;

        // An already visible bubble is switched off before being switched on, so new text goes
        // through the same enable and disable handlers as a first show.
        if(gameObject.active)
        {
            // Refresh
            gameObject.SetActive(false);
        }
        gameObject.SetActive(true);
	}

    /// <summary>
    /// Hangs the bubble from its top-left corner, turns the triangle 180 degrees and mirrors its
    /// offset on both axes. These changes are relative, so a second call turns and mirrors the
    /// triangle back while the pivots stay set.
    /// </summary>
    public void SetOpponent()
    {
        _root.pivot = new Vector2(0f, 1f);
        _background.pivot = new Vector2(0f, 1f);
        _background.anchorMax = new Vector2(0f, 1f);
        _background.anchorMin = new Vector2(0f, 1f);

        _triangle.Rotate(0f, 0f, 180f);

        var triangleAnchor = _triangle.anchoredPosition;
        triangleAnchor.x *= -1f;
        triangleAnchor.y *= -1f;

        _triangle.anchoredPosition = triangleAnchor;
    }

    /// <summary>
    /// With a bottom-left pivot and centre anchors, a later SetAnchor position marks the bubble's
    /// lower-left corner. The triangle turns -90 degrees and its x offset is mirrored, and like the
    /// other setups this is relative to the current state.
    /// </summary>
    public void SetMatchEndPlayer()
    {
        _root.pivot = Vector2.zero;
        _root.anchorMax = new Vector2(.5f, .5f);
        _root.anchorMin = new Vector2(.5f, .5f);

        _triangle.Rotate(0f, 0f, -90f);
        var triangleAnchor = _triangle.anchoredPosition;
        triangleAnchor.x *= -1f;

        _triangle.anchoredPosition = triangleAnchor;
    }

    /// <summary>
    /// With a top-right pivot, the bubble extends down and left from its anchor. The triangle turns
    /// 90 degrees and only its y offset is mirrored.
    /// </summary>
    public void SetMatchEndOpponent()
    {
        _root.pivot = Vector2.one;
        _root.anchorMax = new Vector2(.5f, .5f);
        _root.anchorMin = new Vector2(.5f, .5f);

        _triangle.Rotate(0f, 0f, 90f);
        var triangleAnchor = _triangle.anchoredPosition;
        triangleAnchor.y *= -1f;

        _triangle.anchoredPosition = triangleAnchor;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SetParent(Transform parent)
    {
        transform.SetParent(parent, false);
    }

    /// <summary>
    /// The per-frame callback lets the owner keep the bubble following a character that moves.
    /// </summary>
    void Update()
    {
        if(gameObject.activeSelf)
        { 
            _updatePosition?.Invoke();
        }
    }
}
