/// <summary>
/// Holds one attribute's upgrade amount for display, with a flag that chooses how the value is
/// scaled.
/// </summary>
public class UpgradeDeltaAttributeData
{

    public float UpgradeValue;
    public float MaxValue;

    public IAttributeDisplayer Displayer
    {
        get
        {
            return _displayer;
        }
    }

    IAttributeDisplayer _displayer;
    bool IsCharacter;

    public UpgradeDeltaAttributeData(IAttributeDisplayer displayer, float upgradeValue, float maxValue, bool isCharacter = false)
    {
        _displayer = displayer;
        UpgradeValue = upgradeValue;
        MaxValue = maxValue;
        IsCharacter = isCharacter;
    }

    public float GetUpgradeValueNormalized()
    {
        // Non-character values are already normalized and returned as they are; character values
        // are divided, e.g. 5 of max 20 gives 0.25.
        if (!IsCharacter)
            return UpgradeValue;
        return UpgradeValue / MaxValue;
    }

    public string GetDisplayValue()
    {
        // Display uses the reverse scaling: a non-character 0.25 with max 20 shows as 5, while
        // character values show unchanged.
        return _displayer.GetDisplayFormatted(IsCharacter? UpgradeValue : UpgradeValue * MaxValue);
    }

}
