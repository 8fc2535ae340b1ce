/*
 * Draws one attribute row as two sliders, a base slider for the current normalized value and an
 * upgraded slider for the value after an upgrade, plus name, value, increment and percentage text.
 * Setup sets the base, and HideUpgradeInfo or ShowUpgradeInfo then place the upgraded slider
 * relative to it, so Setup comes first. Animate works from raw values divided by a maximum and
 * reports through a completion callback.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Color = UnityEngine.Color;

#pragma warning disable 649

public class UpgradableAttributeView : MonoBehaviour
{
    [SerializeField] 
    private Text _textName;
    [SerializeField] 
    private Text _textIncrement;
    [SerializeField] 
    private Text _textAbsoluteValue;
    [SerializeField] 
    private Text _textAbsolutePercentageContribution;
    [SerializeField]
    private Slider _sliderBaseStat;
    [SerializeField]
    private Slider _sliderUpgradedStat;
    [SerializeField]
    private GameObject _visualIncrement;
    [SerializeField]
    private GameObject _visualAbsolutePercentage;
    [SerializeField]
    private GameObject _imageArrowIncreasing;
    [SerializeField]
    private GameObject _imageArrowDecreasing;
    [SerializeField]
    private Image _imageBar;
    [SerializeField]
    private Color _colorBarIncresing;
    [SerializeField]
    private Color _colorBarDecreasing;
    
    public void Setup(string name, string displayValue, float normalizedValue)
    {
        _textAbsoluteValue.text = displayValue;
        _sliderBaseStat.value = normalizedValue;
        _textName.text = name;
    }

    public void SetupAbsolutePercentageContribution(string displayText, float delta, bool showVisualIncrement)
    {
        _textAbsolutePercentageContribution.text = displayText;
        _visualAbsolutePercentage.SetActive(true);
        _visualIncrement.SetActive(showVisualIncrement);
        
        // With a positive delta the base slider drops by it (0.6 becomes 0.5 for 0.1). With zero
        // or a negative delta the arrows switch to decreasing and the upgraded slider rises by the
        // magnitude (0.5 becomes 0.6 for -0.1).
        if (delta > 0)
        {
            _sliderBaseStat.value -= delta;
            _imageBar.color = _colorBarIncresing;
        }
        else
        {
            _imageArrowIncreasing.SetActive(false);
            _imageArrowDecreasing.SetActive(true);
            
            _sliderUpgradedStat.value -= delta;
            _imageBar.color = _colorBarDecreasing;
        }
    }

    public void SetupAbsolutePercentageContribution(string displayText, bool showVisualIncrement)
    {
        _textAbsolutePercentageContribution.text = displayText;
        _visualAbsolutePercentage.SetActive(true);
        _visualIncrement.SetActive(showVisualIncrement);
    }

    public void HideUpgradeInfo()
    {
        _textIncrement.text = string.Empty;
        // Matching the base value leaves no difference shown between the two sliders.
        _sliderUpgradedStat.value = _sliderBaseStat.value;
        _visualIncrement.SetActive(false);
    }

    public void ShowUpgradeInfo(string displayDeltaValue, float normalizedDeltaValue)
    {
        _textIncrement.text = displayDeltaValue;
        // Unity sliders clamp to their range, so with a 0..1 range a base of 0.9 plus a delta of
        // 0.3 shows as 1.
        _sliderUpgradedStat.value = _sliderBaseStat.value + normalizedDeltaValue;
        _visualIncrement.SetActive(true);
        _visualAbsolutePercentage.SetActive(false);
    }

    public void Animate(float startValue, float endValue, float maxValue, IAttributeDisplayer displayer, string name, Action completion)
    {
        _textName.text = name;
        // Normalizes against maxValue: a start of 30 and an end of 45 out of 60 give 0.5 and 0.75.
        // maxValue must not be zero.
        _sliderBaseStat.value = startValue / maxValue;
        _sliderUpgradedStat.value = endValue / maxValue;
        _textIncrement.text = displayer.GetDisplayFormatted(endValue - startValue);
        _textAbsoluteValue.text = displayer.GetDisplayFormatted(startValue);
        _visualIncrement.SetActive(false);
        _visualAbsolutePercentage.SetActive(false);
        
        Sequence s = DOTween.Sequence();
        s.AppendInterval(0.3f);
        // After a 0.3 s pause, Join keeps the text and the base slider counting together from
        // start to end over 0.5 s.
        s.Append(DOTween.To(()=> startValue, amount => _textAbsoluteValue.text = displayer.GetDisplayFormatted(amount), endValue, 0.5f));
        s.Join(DOTween.To(()=> startValue, amount => _sliderBaseStat.value = amount / maxValue, endValue, 0.5f));
        s.AppendCallback(() =>
        {
            _visualIncrement.SetActive(true);
            completion();
        });
        // Using this view as the id lets callers find the sequence, for example
        // DOTween.Kill(this).
        s.SetId(this);
    }

    private string FormatString(float amount)
    {
        string result;
        
        // Above 10 the decimal is dropped, so 12.34 gives "12", while 7.26 gives "7.3" and exactly
        // 10 gives "10.0".
        if (amount > 10)
        {
            result = amount.ToString("F0");
        }
        else
        {
            result = amount.ToString("F1");
        }

        return result;
    }
}
