/*
 * Unity UI row showing one attribute's name, display text and slider position, filled from
 * character fixed-attribute data or item attribute data.
 */
using UnityEngine.UI;
using UnityEngine;

public class FixedAttributeView : MonoBehaviour
{    
    [SerializeField]
    private Text        _textName;
    [SerializeField]
    private Text        _textAbsoluteValue;
    [SerializeField]
    private Slider      _sliderStat;

    public void Setup(CharacterFixedAttributeData data)
    {
        _textAbsoluteValue.text = data.GetDisplayValue();
        _sliderStat.value = data.NormalizedValue();
        _textName.text = data.Name;

    }

    public void Setup(ItemAttributeData data, float width, float height)
    {
        _textAbsoluteValue.text = data.GetDisplayValue();
        // Item attributes set the slider from their normalized start value.
        _sliderStat.value = data.GetStartValueNormalized();
        _textName.text = data.Name;
        GetComponent<RectTransform>().rect.Set( 0, 0, width, height );
    }

}
