/*
 * Holds one item attribute's name, start value and maximum, plus a displayer that formats the
 * start value as text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemAttributeData
{
    public string Name;
    public float StartValue;
    public float MaxValue;
    private IAttributeDisplayer _displayer;
    public IAttributeDisplayer Displayer { get { return _displayer; } }

    public ItemAttributeData(IAttributeDisplayer displayer, string name, float startValue, float maxValue)
    {
        _displayer = displayer;
        Name = name;
        StartValue = startValue;
        MaxValue = maxValue;
    }

    public float GetStartValueNormalized()
    {
        // Example: a start of 30 and a max of 120 gives 0.25. With a MaxValue of zero, float
        // division yields infinity or NaN.
        return StartValue / MaxValue;
    }

    public string GetDisplayValue()
    {
        return _displayer.GetDisplayFormatted(StartValue);
    }
}
