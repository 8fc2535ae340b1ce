/*
 * One comparison row for a single attribute, with a base slider and an upgraded slider for each
 * item. Setup fills both sides and colors the higher start value as better. The two upgrade
 * methods then push the upgraded sliders past the base and show the increment text. Because the
 * upgrade methods add to the slider value, they rely on Setup having reset it first.
 */
using UnityEngine;
using UnityEngine.UI;

public class CompareUpgradableAttributeView : MonoBehaviour
{
    [SerializeField] Text _attributeName = null;

    /// <summary>
    /// The better side gets separate slider and text colors; the worse side uses one color for
    /// both.
    /// </summary>
    [SerializeField] Color _betterStatSlideColor;
    [SerializeField] Color _betterStatTextColor;
    [SerializeField] Color _worseStatColor;

    [SerializeField] GameObject _comparingVisualIncrement = null;
    [SerializeField] GameObject _equippedVisualIncrement = null;

    [SerializeField] Slider _comparingSlideBaseStat = null;
    [SerializeField] Slider _comparingSlideUpgradedStat = null;
    [SerializeField] Slider _equippedSlideBaseStat = null;
    [SerializeField] Slider _equippedSlideUpgradedStat = null;

    [SerializeField] Image _equippedSlideImage = null;
    [SerializeField] Image _comparingSlideImage = null;

    [SerializeField] Text _comparingUpgradeIncrementValue = null;
    [SerializeField] Text _equippedUpgradeIncrementValue = null;

    [SerializeField] Text _comparingAbsoluteStatValue = null;
    [SerializeField] Text _equippedAbsoluteStatValue = null;

    public void SetupEquippedUpgradeData(string displayValue, float normalizedValue)
    {
        _equippedVisualIncrement.SetActive(true);
        _equippedUpgradeIncrementValue.text = displayValue;
        // Adds on top of the value set by Setup: a base of 0.4 and a normalizedValue of 0.15 give
        // 0.55, clamped by Slider to its range. A second call adds again.
        _equippedSlideUpgradedStat.value += normalizedValue;
    }

    public void SetupComparingUpgradeData(string displayValue, float normalizedValue)
    {
        _comparingVisualIncrement.SetActive(true);
        _comparingUpgradeIncrementValue.text = displayValue;
        _comparingSlideUpgradedStat.value += normalizedValue;
    }

    public void Setup(ItemAttributeData comparingData, ItemAttributeData equippedData)
    {
        _attributeName.text = comparingData.Name;
        _comparingAbsoluteStatValue.text = comparingData.GetDisplayValue();
        // Base and upgraded sliders start equal, so the upgraded one shows no gain until an
        // upgrade method runs.
        _comparingSlideBaseStat.value = comparingData.GetStartValueNormalized();
        _comparingSlideUpgradedStat.value = comparingData.GetStartValueNormalized();
        _equippedAbsoluteStatValue.text = equippedData.GetDisplayValue();
        _equippedSlideBaseStat.value = equippedData.GetStartValueNormalized();
        _equippedSlideUpgradedStat.value = equippedData.GetStartValueNormalized();

        // Increments stay hidden unless an upgrade method turns them on.
        _comparingVisualIncrement.SetActive(false);
        _equippedVisualIncrement.SetActive(false);

        // Raw StartValue decides which side is better, using a strict comparison; the higher value
        // always counts as better.
        if (comparingData.StartValue > equippedData.StartValue)
        {
            _comparingAbsoluteStatValue.color = _betterStatTextColor;
            _comparingSlideImage.color = _betterStatSlideColor;

            _equippedAbsoluteStatValue.color = _worseStatColor;
            _equippedSlideImage.color = _worseStatColor;

        }
        else if (equippedData.StartValue > comparingData.StartValue)
        {
            _comparingAbsoluteStatValue.color = _worseStatColor;
            _comparingSlideImage.color = _worseStatColor;

            _equippedAbsoluteStatValue.color = _betterStatTextColor;
            _equippedSlideImage.color = _betterStatSlideColor;
        }
        else
        {
            // On a tie, both values keep their existing colors and only the name turns grey.
            _attributeName.color = new Color(0.63f, 0.63f, 0.63f);
        }
    }
}
