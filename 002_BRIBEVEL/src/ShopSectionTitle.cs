/*
 * Shop section header. Setup writes the title, the description and the background color, and a
 * description callback, once set, rewrites the description text every frame in Update.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopSectionTitle : MonoBehaviour
{
    [SerializeField]
    private Text _labelSectionTitle;

    [SerializeField]
    private Text _labelSectionDescription;

    [SerializeField]
    private Image _imageBackground;

    [SerializeField]
    private int _titleVerticalTranslation;

    [SerializeField]
    private float _labelColorRatio;

    private Func<string> _refreshCallback;

    public void Setup(string title, string description, Color color)
    {
        _labelSectionTitle.text = title;
        _imageBackground.color = color;
        _labelSectionDescription.text = description;

        if (description.Length > 0)
        {
            // Blends white into the background color by _labelColorRatio; with ratio 0.25 and an
            // opaque color (0.4, 0.8, 0.0), the text becomes (0.55, 0.85, 0.25) with alpha 1.
            _labelSectionDescription.color = (Color.white * _labelColorRatio + color * (1f - _labelColorRatio));
            // The outline uses the same blend but starts from black, which gives a darker edge in
            // the section's tint.
            _labelSectionDescription.GetComponent<Outline>().effectColor = (Color.black * _labelColorRatio + color * (1f - _labelColorRatio));
        }
        else
        {
            var rect = _labelSectionTitle.GetComponent<RectTransform>();
            // With an empty description the title moves down by _titleVerticalTranslation. The
            // offset is added to the current position, so each repeated call moves it down again.
            rect.localPosition += Vector3.down * _titleVerticalTranslation;
        }
    }

    public void SetRefreshDescriptionCallback(Func<string> callback)
    {
        _refreshCallback = callback;
    }

    private void Update()
    {
        if (_refreshCallback != null)
        {
            _labelSectionDescription.text = _refreshCallback.Invoke();
        }
    }
}
