/*
 * Formatters that turn attribute values into text, and the data for one upgradable attribute. Each
 * formatter implements IAttributeDisplayer. UpgradeAttributeData holds start, end and maximum
 * values and uses its formatter for display strings. Format strings use the current culture's
 * decimal separator.
 */
using DG.Tweening;
using UnityEngine;
using UI;
using UnityEngine.UI;

public class SpeedDisplayFormatter : IAttributeDisplayer
{
    public string GetDisplayFormatted(float value)
    {
        // Rounds to a whole number, so 12.6 shows as 13.
        return string.Format("{0:0}", value);
    }
}

public class DistanceDisplayFormatter : IAttributeDisplayer
{
    public string GetDisplayFormatted(float meters)
    {
        // Two decimals plus a unit: 1.234 shows as 1.23m.
        return string.Format("{0:0.00}{1}", meters, "m");
    }
}

public class MillisecondsDisplayFormatter : IAttributeDisplayer
{
    public string GetDisplayFormatted(float seconds)
    {
        // Seconds to milliseconds: 0.25 shows as 250 ms.
        return string.Format("{0:0}{1}", seconds * 1000, " ms");
    }
}

public class ResponseAndRecoverDisplayFormatter : IAttributeDisplayer
{
    public string GetDisplayFormatted(float seconds)
    {
        return string.Format("{0:0}", seconds);
    }
}

public class FloatDisplayFormatter : IAttributeDisplayer
{
    public string GetDisplayFormatted(float value)
    {
        // One decimal: 2.34 shows as 2.3.
        return string.Format("{0:0.0}", value);
    }
}

public class IntegerDisplayFormatter : IAttributeDisplayer
{
    public string GetDisplayFormatted(float value)
    {
        // Truncates instead of rounding: 37.9 shows as 37.
        return string.Format("{0}", (int)value);
    }
}

public class PercentageDisplayFormatter : IAttributeDisplayer
{
    public string GetDisplayFormatted(float value)
    {
        // Truncates after scaling: 0.456 gives 45.6, shown as 45%.
        return string.Format("{0}%", (int)(100 * value));
    }
}

public class UpgradeAttributeData
{
    public string Name;
    public float StartValue;
    public float EndValue;
    public float MaxValue;
    public IAttributeDisplayer Displayer { get { return _displayer; } }

    private IAttributeDisplayer _displayer;

    public UpgradeAttributeData(IAttributeDisplayer displayer, string name, float startValue, float endValue, float maxValue)
    {
        _displayer = displayer;
        Name = name;
        StartValue = startValue;
        EndValue = endValue;
        MaxValue = maxValue;
    }

    /// <summary>
    /// Ratio to the maximum for bar fills: 15 of 50 is 0.3.
    /// </summary>
    public float GetStartValueNormalized()
    {
        return StartValue / MaxValue;
    }

    public float GetEndValueNormalized()
    {
        return EndValue / MaxValue;
    }

    /// <summary>
    /// The gain, for example 20 - 15 = 5.
    /// </summary>
    public float GetIncrement()
    {
        return EndValue - StartValue;
    }

    public string GetStartDisplayValue()
    {
        return _displayer.GetDisplayFormatted(StartValue);
    }

    public string GetEndDisplayValue()
    {
        return _displayer.GetDisplayFormatted(EndValue);
    }
}
