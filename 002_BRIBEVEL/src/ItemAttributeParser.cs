/*
 * Turns PhysicsItemInfo values into display rows for eight attributes in a fixed order: speed,
 * stamina, serve, forehand, backhand, volley, response time and recover time. Parse and
 * ParseCharacterUpgrade map raw speed, stamina and stroke values onto a scale where a base value
 * gives 200 and double that value gives 600. ParseUpgrade and ParseDifference use a
 * percentage-style formula scaled by the max fields, and the two delta methods produce
 * per-attribute increments. Each public method builds a new list from its arguments alone, so one
 * instance can be reused.
 */
using System.Collections;
using System.Collections.Generic;
using BRIBEVEL.Modules;

public class ItemAttributeParser
{
    /// <summary>
    /// Resolved once, when the class is first used. LocalizationManager.Instance must therefore be
    /// available by then, and these labels keep the language that was active at that moment.
    /// </summary>
    private static string SPEED_LABEL    = LocalizationManager.Instance.GetLocalizedString("attribute_speed_label");
    private static string STAMINA_LABEL  = LocalizationManager.Instance.GetLocalizedString("attribute_stamina_label");
    private static string SERVE_LABEL    = LocalizationManager.Instance.GetLocalizedString("attribute_serve_label");
    private static string FOREHAND_LABEL = LocalizationManager.Instance.GetLocalizedString("attribute_forehand_label");
    private static string BACKHAND_LABEL = LocalizationManager.Instance.GetLocalizedString("attribute_backhand_label");
    private static string VOLLEY_LABEL = LocalizationManager.Instance.GetLocalizedString("attribute_volley_label");
    private static string RESPONSE_TIME_LABEL = LocalizationManager.Instance.GetLocalizedString("attribute_response_label");
    private static string RECOVER_TIME_LABEL = LocalizationManager.Instance.GetLocalizedString("attribute_recover_label");
    
    /// <summary>
    /// Maximum and scale per attribute group; maxStroke is shared by the serve, forehand, backhand
    /// and volley rows.
    /// </summary>
    readonly float maxSpeed;
    readonly float maxStamina;
    readonly float maxStroke;
    readonly float maxResponseTime;
    readonly float maxRecoverTime;

    public ItemAttributeParser ()
    {
        maxSpeed 	 =   950;
        maxStamina	 =   950;
        maxStroke	 =   950;
        maxResponseTime  =   1000;
        maxRecoverTime   =   1000;
    }

    public IList<ItemAttributeData> Parse(PhysicsItemInfo physics)
    {
        // This one integer formatter instance is shared by the stamina and four stroke rows, while
        // speed and the two time rows get their own formatter types. Labels are upper-cased only
        // in this method.
        IAttributeDisplayer displayStroke   = new IntegerDisplayFormatter();
        return new List<ItemAttributeData> () {
            new ItemAttributeData( new SpeedDisplayFormatter(), SPEED_LABEL.ToUpper(), ParseSpeedAttribute(physics.Speed), maxSpeed),
            new ItemAttributeData( displayStroke, STAMINA_LABEL.ToUpper(), ParseStaminaAttribute(physics.Stamina), maxStamina),
            new ItemAttributeData( displayStroke, SERVE_LABEL.ToUpper(), ParseServeAttribute(physics.PowerServe, physics.AccuracyServe), maxStroke),
            new ItemAttributeData( displayStroke, FOREHAND_LABEL.ToUpper(), ParseStrokeAttribute(physics.PowerForehand, physics.AccuracyForehand), maxStroke),
            new ItemAttributeData( displayStroke, BACKHAND_LABEL.ToUpper(), ParseStrokeAttribute(physics.PowerBackhand, physics.AccuracyBackhand), maxStroke),
            new ItemAttributeData( displayStroke, VOLLEY_LABEL.ToUpper(), ParseStrokeAttribute(physics.PowerVolley, physics.AccuracyVolley), maxStroke),
            new ItemAttributeData( new ResponseAndRecoverDisplayFormatter(), RESPONSE_TIME_LABEL.ToUpper(), ParseResponseAttribute(physics.ResponseTime), maxResponseTime),
            new ItemAttributeData( new ResponseAndRecoverDisplayFormatter(), RECOVER_TIME_LABEL.ToUpper(), ParseRecoverAttribute(physics.MinRecoverTime, physics.MaxRecoverTime), maxRecoverTime)
        };
    }

    public IList<UpgradeDeltaAttributeData> ParseUpgradeDelta(PhysicsItemInfo physicsDelta)
    {
        // Eight increment rows in the same order as Parse, without labels and flagged false.
        // Passing the same value twice makes the blend return it unchanged, so a speed delta of
        // 0.5 stays 0.5. The recover row blends the mean of min and max with max: 0.2 and 0.4 give
        // 0.7*0.3+0.3*0.4 = 0.33. The response row passes 0.6 as its maximum and the recover row
        // passes maxStroke.
        return new List<UpgradeDeltaAttributeData>()
        {
            new UpgradeDeltaAttributeData( new IntegerDisplayFormatter(), ParseIncrementPercentageAttribute(physicsDelta.Speed, physicsDelta.Speed), maxSpeed, false),
            new UpgradeDeltaAttributeData( new IntegerDisplayFormatter(), ParseIncrementPercentageAttribute(physicsDelta.Stamina, physicsDelta.Stamina ), maxStamina, false),
            new UpgradeDeltaAttributeData( new IntegerDisplayFormatter(), ParseIncrementPercentageAttribute(physicsDelta.PowerServe, physicsDelta.AccuracyServe), maxStroke, false),
            new UpgradeDeltaAttributeData( new IntegerDisplayFormatter(), ParseIncrementPercentageAttribute(physicsDelta.PowerForehand, physicsDelta.AccuracyForehand), maxStroke, false),
            new UpgradeDeltaAttributeData( new IntegerDisplayFormatter(), ParseIncrementPercentageAttribute(physicsDelta.PowerBackhand, physicsDelta.AccuracyBackhand), maxStroke, false),
            new UpgradeDeltaAttributeData( new IntegerDisplayFormatter(), ParseIncrementPercentageAttribute(physicsDelta.PowerVolley, physicsDelta.AccuracyVolley), maxStroke, false),
            new UpgradeDeltaAttributeData( new ResponseAndRecoverDisplayFormatter(), ParseIncrementPercentageAttribute(physicsDelta.ResponseTime, physicsDelta.ResponseTime ), 0.6f, false),
            new UpgradeDeltaAttributeData( new ResponseAndRecoverDisplayFormatter(), ParseIncrementPercentageAttribute(0.5f * physicsDelta.MinRecoverTime + 0.5f * physicsDelta.MaxRecoverTime, physicsDelta.MaxRecoverTime), maxStroke, false)
        };
    }

    public IList<UpgradeDeltaAttributeData> ParseCharacterUpgradeDelta(PhysicsItemInfo physicsDelta)
    {
        // Same order and time rows as ParseUpgradeDelta but flagged true. The six other rows run
        // the delta itself through the absolute 200-to-600 scale functions instead of the plain
        // weighted blend.
        return new List<UpgradeDeltaAttributeData>()
        {
            new UpgradeDeltaAttributeData( new IntegerDisplayFormatter(), ParseSpeedAttribute(physicsDelta.Speed), maxSpeed, true),
            new UpgradeDeltaAttributeData( new IntegerDisplayFormatter(), ParseStaminaAttribute(physicsDelta.Stamina), maxStamina, true),
            new UpgradeDeltaAttributeData( new IntegerDisplayFormatter(), ParseServeAttribute(physicsDelta.PowerServe, physicsDelta.AccuracyServe), maxStroke, true),
            new UpgradeDeltaAttributeData( new IntegerDisplayFormatter(), ParseStrokeAttribute(physicsDelta.PowerForehand, physicsDelta.AccuracyForehand), maxStroke, true),
            new UpgradeDeltaAttributeData( new IntegerDisplayFormatter(), ParseStrokeAttribute(physicsDelta.PowerBackhand, physicsDelta.AccuracyBackhand), maxStroke, true),
            new UpgradeDeltaAttributeData( new IntegerDisplayFormatter(), ParseStrokeAttribute(physicsDelta.PowerVolley, physicsDelta.AccuracyVolley), maxStroke, true),
            new UpgradeDeltaAttributeData( new ResponseAndRecoverDisplayFormatter(), ParseIncrementPercentageAttribute(physicsDelta.ResponseTime, physicsDelta.ResponseTime ), 0.6f, true),
            new UpgradeDeltaAttributeData( new ResponseAndRecoverDisplayFormatter(), ParseIncrementPercentageAttribute(0.5f * physicsDelta.MinRecoverTime + 0.5f * physicsDelta.MaxRecoverTime, physicsDelta.MaxRecoverTime), maxStroke, true)
        };
    }

    public IList<UpgradeAttributeData> ParseUpgrade(PhysicsItemInfo physics, PhysicsItemInfo physicsDelta)
    {
        // Lists only attributes whose delta is non-zero and compares before and after on the
        // percentage scale. Response and recover never appear, and the result is empty when
        // nothing changes.
        List<UpgradeAttributeData> list = new List<UpgradeAttributeData>();

        if (physicsDelta.Speed != 0)
        {
            // Speed has no accuracy part, so its value is passed as both arguments; the 0.7 and
            // 0.3 weights then sum to 1 and it counts fully.
            list.Add(new UpgradeAttributeData(new IntegerDisplayFormatter(), SPEED_LABEL, 
                ParsePercentageAttribute(physics.Speed, physics.Speed, maxSpeed), 
                ParsePercentageAttribute(physics.Speed + physicsDelta.Speed, physics.Speed + physicsDelta.Speed, maxSpeed),
                maxSpeed));
        }
        if (physicsDelta.Stamina != 0)
        {
            list.Add(new UpgradeAttributeData(new IntegerDisplayFormatter(), STAMINA_LABEL,
                ParsePercentageAttribute(physics.Stamina, physics.Stamina, maxStamina),
                ParsePercentageAttribute(physics.Stamina + physicsDelta.Stamina, physics.Stamina + physicsDelta.Stamina, maxStamina),
                maxStamina));
        }
        // Paired stats test the sum of both deltas, so +0.1 power with -0.1 accuracy drops the
        // serve row even though the weighted values would differ.
        if (physicsDelta.PowerServe + physicsDelta.AccuracyServe != 0)
        {
            list.Add(new UpgradeAttributeData(new IntegerDisplayFormatter(), SERVE_LABEL, 
                ParsePercentageAttribute(physics.PowerServe, physics.AccuracyServe, maxStroke), 
                ParsePercentageAttribute(physics.PowerServe + physicsDelta.PowerServe, physics.AccuracyServe + physicsDelta.AccuracyServe, maxStroke),
                maxStroke));
        }
        if (physicsDelta.PowerForehand + physicsDelta.AccuracyForehand != 0)
        {
            list.Add(new UpgradeAttributeData(new IntegerDisplayFormatter(), FOREHAND_LABEL, 
                ParsePercentageAttribute(physics.PowerForehand, physics.AccuracyForehand, maxStroke),
                ParsePercentageAttribute(physics.PowerForehand + physicsDelta.PowerForehand, physics.AccuracyForehand + physicsDelta.AccuracyForehand, maxStroke),
                maxStroke));
        }
        if (physicsDelta.PowerBackhand + physicsDelta.AccuracyBackhand != 0)
        {
            list.Add(new UpgradeAttributeData(new IntegerDisplayFormatter(), BACKHAND_LABEL, 
                ParsePercentageAttribute(physics.PowerBackhand, physics.AccuracyBackhand, maxStroke), 
                ParsePercentageAttribute(physics.PowerBackhand + physicsDelta.PowerBackhand, physics.AccuracyBackhand + physicsDelta.AccuracyBackhand, maxStroke),
                maxStroke));
        }
        if (physicsDelta.PowerVolley + physicsDelta.AccuracyVolley != 0)
        {
            list.Add(new UpgradeAttributeData(new IntegerDisplayFormatter(), VOLLEY_LABEL, 
                ParsePercentageAttribute(physics.PowerVolley, physics.AccuracyVolley, maxStroke), 
                ParsePercentageAttribute(physics.PowerVolley + physicsDelta.PowerVolley, physics.AccuracyVolley + physicsDelta.AccuracyVolley, maxStroke),
                maxStroke));
        }

        return list;
    }

    public IList<ItemAttributeData> ParseDifference(PhysicsItemInfo physics, PhysicsItemInfo physicsCurrent)
    {
        // Each row is physics minus physicsCurrent, and the constant terms cancel. A stroke row
        // therefore equals maxStroke*(0.7*powerDiff+0.3*accuracyDiff): power 1.2 against 1.0 with
        // equal accuracy gives 950*0.14 = 133. The time rows divide by the maximum and the
        // two-argument form multiplies by it again, leaving the plain difference of the 100/time
        // scores.
        return new List<ItemAttributeData> () {
            new ItemAttributeData(new IntegerDisplayFormatter(), SPEED_LABEL, 
                ParsePercentageAttribute(physics.Speed, physics.Speed, maxSpeed) - ParsePercentageAttribute(physicsCurrent.Speed, physicsCurrent.Speed, maxSpeed), 
                maxSpeed),
            new ItemAttributeData(new IntegerDisplayFormatter(), STAMINA_LABEL, 
                ParsePercentageAttribute(physics.Stamina, physics.Stamina, maxStamina) - ParsePercentageAttribute(physicsCurrent.Stamina, physicsCurrent.Stamina, maxStamina),
                maxStamina),
            new ItemAttributeData(new IntegerDisplayFormatter(), SERVE_LABEL,
                ParsePercentageAttribute(physics.PowerServe, physics.AccuracyServe, maxStroke) - ParsePercentageAttribute(physicsCurrent.PowerServe, physicsCurrent.AccuracyServe, maxStroke), 
                maxStroke),
            new ItemAttributeData(new IntegerDisplayFormatter(), FOREHAND_LABEL,
                ParsePercentageAttribute(physics.PowerForehand, physics.AccuracyForehand, maxStroke) - ParsePercentageAttribute(physicsCurrent.PowerForehand, physicsCurrent.AccuracyForehand, maxStroke),
                maxStroke),
            new ItemAttributeData(new IntegerDisplayFormatter(), BACKHAND_LABEL,
                ParsePercentageAttribute(physics.PowerBackhand, physics.AccuracyBackhand, maxStroke) - ParsePercentageAttribute(physicsCurrent.PowerBackhand, physicsCurrent.AccuracyBackhand, maxStroke),
                maxStroke),
            new ItemAttributeData(new IntegerDisplayFormatter(), VOLLEY_LABEL,
                ParsePercentageAttribute(physics.PowerVolley, physics.AccuracyVolley, maxStroke) - ParsePercentageAttribute(physicsCurrent.PowerVolley, physicsCurrent.AccuracyVolley, maxStroke),
                maxStroke),
            new ItemAttributeData(new IntegerDisplayFormatter(), RESPONSE_TIME_LABEL,
                ParsePercentageAttribute(ParseResponseAttribute(physics.ResponseTime) / maxResponseTime, maxResponseTime) - ParsePercentageAttribute(ParseResponseAttribute(physicsCurrent.ResponseTime) / maxResponseTime, maxResponseTime),
                maxResponseTime),
            new ItemAttributeData(new IntegerDisplayFormatter(), RECOVER_TIME_LABEL,
                ParsePercentageAttribute(ParseRecoverAttribute(physics.MinRecoverTime, physics.MaxRecoverTime) / maxRecoverTime, maxRecoverTime) - ParsePercentageAttribute(ParseRecoverAttribute(physicsCurrent.MinRecoverTime, physicsCurrent.MaxRecoverTime) / maxRecoverTime, maxRecoverTime),
            maxRecoverTime)
        };
    }

    public IList<UpgradeAttributeData> ParseCharacterUpgrade(PhysicsItemInfo physics, PhysicsItemInfo physicsDelta)
    {
        // Same row selection as ParseUpgrade, including the summed-delta check for stroke pairs.
        // Here the before and after values come from the 200-to-600 scale functions, rounded for
        // serve and strokes.
        List<UpgradeAttributeData> list = new List<UpgradeAttributeData>();

        if (physicsDelta.Speed != 0)
        {
            list.Add(new UpgradeAttributeData(new IntegerDisplayFormatter(), SPEED_LABEL, 
                ParseSpeedAttribute(physics.Speed), 
                ParseSpeedAttribute(physics.Speed + physicsDelta.Speed),
                maxSpeed));
        }
        if (physicsDelta.Stamina != 0)
        {
            list.Add(new UpgradeAttributeData(new IntegerDisplayFormatter(), STAMINA_LABEL,
                ParseStaminaAttribute(physics.Stamina),
                ParseStaminaAttribute(physics.Stamina + physicsDelta.Stamina),
                maxStamina));
        }
        if (physicsDelta.PowerServe + physicsDelta.AccuracyServe != 0)
        {
            list.Add(new UpgradeAttributeData(new IntegerDisplayFormatter(), SERVE_LABEL, 
                ParseServeAttribute(physics.PowerServe, physics.AccuracyServe), 
                ParseServeAttribute(physics.PowerServe + physicsDelta.PowerServe, physics.AccuracyServe + physicsDelta.AccuracyServe),
                maxStroke));
        }
        if (physicsDelta.PowerForehand + physicsDelta.AccuracyForehand != 0)
        {
            list.Add(new UpgradeAttributeData(new IntegerDisplayFormatter(), FOREHAND_LABEL, 
                ParseStrokeAttribute(physics.PowerForehand, physics.AccuracyForehand),
                ParseStrokeAttribute(physics.PowerForehand + physicsDelta.PowerForehand, physics.AccuracyForehand + physicsDelta.AccuracyForehand),
                maxStroke));
        }
        if (physicsDelta.PowerBackhand + physicsDelta.AccuracyBackhand != 0)
        {
            list.Add(new UpgradeAttributeData(new IntegerDisplayFormatter(), BACKHAND_LABEL, 
                ParseStrokeAttribute(physics.PowerBackhand, physics.AccuracyBackhand), 
                ParseStrokeAttribute(physics.PowerBackhand + physicsDelta.PowerBackhand, physics.AccuracyBackhand + physicsDelta.AccuracyBackhand),
                maxStroke));
        }
        if (physicsDelta.PowerVolley + physicsDelta.AccuracyVolley != 0)
        {
            list.Add(new UpgradeAttributeData(new IntegerDisplayFormatter(), VOLLEY_LABEL, 
                ParseStrokeAttribute(physics.PowerVolley, physics.AccuracyVolley), 
                ParseStrokeAttribute(physics.PowerVolley + physicsDelta.PowerVolley, physics.AccuracyVolley + physicsDelta.AccuracyVolley),
                maxStroke));
        }

        return list;
    }

    #region Parse

    /// <summary>
    /// Weighted 70/30 blend of power and accuracy, each mapped as (x-1)*maxValue+50, minus 1. Base
    /// values give 0.7*50+0.3*50-1 = 49, and power 1.1 with accuracy 1 and max 950 gives
    /// 0.7*145+0.3*50-1 = 115.5.
    /// </summary>
    private float ParsePercentageAttribute(float power, float accuracy, float maxValue)
    {
        return (0.7f * ( ( power - 1 ) * maxValue + 50) + 0.3f * ( ( accuracy - 1 ) * maxValue + 50) - 1);
    }

    /// <summary>
    /// Single-value form of the same mapping, (value-1)*maxValue+49: 0.4 with max 1000 gives -551.
    /// </summary>
    private float ParsePercentageAttribute(float value, float maxValue)
    {
        return ( value - 1 ) * maxValue + 50 - 1;
    }

    /// <summary>
    /// Weighted blend only, with no scaling or offset.
    /// </summary>
    private float ParseIncrementPercentageAttribute(float power, float accuracy)
    {
        return (0.7f * power + 0.3f * accuracy);
    }

    /// <summary>
    /// Stroke score is 70% power and 30% accuracy on the 200-to-600 scale, rounded to a whole
    /// number: power 1.5 (400) with accuracy 1 (200) gives 280+60 = 340.
    /// </summary>
    private float ParseStrokeAttribute(float power, float accuracy)
    {
        return UnityEngine.Mathf.RoundToInt(0.7f * ParsePowerAttribute(power) + 0.3f * ParseAccuracyAttribute(accuracy));
    }
    
    private float ParseServeAttribute(float servePower, float serveAccuracy)
    {
        // Like ParseStrokeAttribute, but accuracy uses the serve scale based on 90: power 2 (600)
        // with accuracy 135 (400) gives 420+120 = 540.
        return UnityEngine.Mathf.RoundToInt(0.7f * ParsePowerAttribute(servePower) + 0.3f * ParseServeAccuracyAttribute(serveAccuracy));
    }

    private float ParsePowerAttribute(float power)
    {
        // Linear map sending 1 to 200 and 2 to 600; inputs outside that range extend the line, so
        // 0.5 gives 0.
        return (power - 1) * 400 / (2 - 1) + 200;
    }

    private float ParseServeAccuracyAttribute(float serveAccuracy)
    {
        // 90 maps to 200 and 180 to 600.
        return (serveAccuracy - 90) * 400 / 90 + 200;
    }
    
    private float ParseAccuracyAttribute(float accuracy)
    {
        // Same mapping as ParsePowerAttribute.
        return (accuracy - 1) * 400 / (2 - 1) + 200;
    }
    
    private float ParseSpeedAttribute(float speed)
    {
        // 4 maps to 200, 6 to 400 and 8 to 600.
        return (speed - 4) * 400 / ( 8 - 4 ) + 200;
    }
    
    private float ParseStaminaAttribute(float value)
    {
        // 155 maps to 200 and 310 to 600.
        return (value - 155) * 400 / 155 + 200;
    }

    private float ParseResponseAttribute(float time)
    {
        // Inverse of the time, so shorter times score higher: 0.25 gives 400 and 0.5 gives 200. A
        // zero time yields float infinity.
        return 100 / time;
    }

    private float ParseRecoverAttribute(float min, float max)
    {
        // Inverse of the mean of min and max: 0.2 and 0.3 average 0.25, which gives 400.
        return 100 / (0.5f * min + 0.5f * max);
    }



    #endregion

}
