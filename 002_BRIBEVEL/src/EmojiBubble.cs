/*
 * Controls one emoji bubble: it shows a sprite, and RectTransforms set its anchor and scale.
 * Layout presets flip the pivot and the tail triangle for opponent and match-end placements. While
 * active, it calls an externally supplied callback every frame so that its owner can recompute the
 * anchor and scale.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EmojiBubble : MonoBehaviour
{
    [SerializeField]
    private RectTransform _root;
    [SerializeField]
    private RectTransform _triangle;
    [SerializeField]
    private RectTransform _background;
    [SerializeField]
    private Image _emoji;
    /// <summary>
    /// Invoked each frame while the bubble is active. Null means no repositioning.
    /// </summary>
    private Action _updatePosition;

    public void SetUpdatePositionCallback(Action updatePosition)
    {
        _updatePosition = updatePosition;
    }

    public void SetAnchor(Vector2 anchor)
    {
        _root.anchoredPosition = anchor;
    }

    public void SetScale(float scale)
    {
        // Only the background scales, so the root's anchored position is unaffected.
        _background.localScale = new Vector3(scale, scale, 1);
    }

    public void SetForfeit()
    {
        // Nothing in this class restores this scale, so later emoji shown in this bubble stay at
        // 0.75.
        _emoji.GetComponent<RectTransform>().localScale = new Vector3(0.75f, 0.75f, 1f);
    }

    public void ShowEmoji(Sprite emojiSprite)
    {
        _emoji.sprite = emojiSprite;
        // An already visible bubble is turned off and on again, so OnDisable and OnEnable run
        // again for it and its children.
        if (gameObject.active)
        {
            gameObject.SetActive(false);
        }
        gameObject.SetActive(true);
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
    /// The presets are not idempotent: each call rotates and mirrors the triangle again, so calling
    /// SetOpponent twice turns the triangle 360 degrees and negates its position back.
    /// </summary>
    public void SetOpponent()
    {
        _root.pivot = new Vector2(0, 1);
        _background.pivot = new Vector2(0, 1);
        _background.anchorMax = new Vector2(0, 1);
        _background.anchorMin = new Vector2(0, 1);
        _triangle.Rotate(0, 0, 180);
        Vector2 newAnchor = _triangle.anchoredPosition;
        newAnchor.x *= -1;
        newAnchor.y *= -1;
        _triangle.anchoredPosition = newAnchor;
    }

    public void SetMatchEndPlayer()
    {
        _root.pivot = new Vector2(0, 0);
        _root.anchorMax = new Vector2(0.5f, 0.5f);
        _root.anchorMin = new Vector2(0.5f, 0.5f);
        _triangle.Rotate(0, 0, -90);
        Vector2 newAnchor = _triangle.anchoredPosition;
        newAnchor.x *= -1;
        _triangle.anchoredPosition = newAnchor;
    }

    public void SetMatchEndOpponent()
    {
        _root.pivot = new Vector2(1, 1);
        _root.anchorMax = new Vector2(0.5f, 0.5f);
        _root.anchorMin = new Vector2(0.5f, 0.5f);
        _triangle.Rotate(0, 0, +90);
        Vector2 newAnchor = _triangle.anchoredPosition;
        newAnchor.y *= -1;
        _triangle.anchoredPosition = newAnchor;
    }

    private void Update()
    {
        if (gameObject.activeSelf)
            _updatePosition?.Invoke();
    }
}
