/*
 * Maps a stroke classification to two times in seconds, the whole stroke duration and the contact
 * window, and converts either one into a whole number of fixed-update ticks. Each lookup starts
 * from a default and then runs a flat list of separate if statements over the StrokeType predicate
 * methods. No branch returns early, so when several predicates hold for one value, the last
 * matching assignment in source order decides the result. The two public methods are the only
 * entry points and share no state, so they can be called in any order.
 */
using UnityEngine;
public static class StrokeDurationCalculator
{
    /// <summary>
    /// Divides the looked-up duration by the fixed step and rounds to the nearest integer. When
    /// only IsService matches and the step is 0.02 s, 0.5333366 / 0.02 ≈ 26.67, giving 27 ticks.
    /// The step must be non-zero, since the value is divided by it.
    /// </summary>
    public static int GetStrokeTickDuration(StrokeType type, float unscaledFixedDeltaTime) =>
        Mathf.RoundToInt(GetStrokeDuration(type) / unscaledFixedDeltaTime);
    /// <summary>
    /// Converts the contact window the same way. For a service, (.666666687 / 4) / 0.02 ≈ 8.33,
    /// giving 8 ticks. A strong volley's .0666666701 / 2 comes to about 1.67, which rounds to 2.
    /// </summary>
    public static int GetStrokeContactTickDuration(StrokeType type, float unscaledFixedDeltaTime) =>
        Mathf.RoundToInt(GetStrokeContactDuration(type) / unscaledFixedDeltaTime);

    private static float GetStrokeDuration(StrokeType type)
    {
        // Fallback duration, kept when no predicate below matches.
        float result = 0.5f;
        
        // The five special cases come before the ground stroke and volley groups. A value that
        // also satisfies one of the later combined checks therefore ends up with the later time
        // instead.
        if(type.IsService())
            result = 0.5333366f;
        
        if(type.IsSmashForehand())
            result = 0.7000008f;
        
        if(type.IsSmashBackhand())
            result = .566666603f;
        
        if(type.IsSmashStepBack())
            result = 0.4000006f;
        
        if(type.IsCloseToBody())
            result = 0.5000019f;
        
        #region GroundStrokes
        #region FH
        
        #region Weak power
        
        // Each ground stroke entry needs side, power and distance all at once. A value carrying
        // only some of these flags matches none of them and keeps whatever an earlier check set.
        if(type.IsForehandGroundStroke() && type.IsWeak() && type.IsOptimal())
            result = 0.6666668f;
        
        if(type.IsForehandGroundStroke() && type.IsWeak() && type.IsFar())
            result = .466667235f;
        
        if(type.IsForehandGroundStroke() && type.IsWeak() && type.IsSuperFar())
            result = .633334160f;
        
        #endregion
        
        #region Medium power
        
        if(type.IsForehandGroundStroke() && type.IsMedium() && type.IsOptimal())
            result = .600000381f;

        if(type.IsForehandGroundStroke() && type.IsMedium() && type.IsFar())
            result = .400000095f;

        // Inside each power group the checks run Optimal, Far, SuperFar. If a value carries more
        // than one distance flag, SuperFar's time wins over Far, and Far wins over Optimal.
        if(type.IsForehandGroundStroke() && type.IsMedium() && type.IsSuperFar())
            result = .466667235f;
        
        #endregion
        
        #region Strong power
        
        if(type.IsForehandGroundStroke() && type.IsStrong() && type.IsOptimal())
            result = .666666687f;
        
        if(type.IsForehandGroundStroke() && type.IsStrong() && type.IsFar())
            result = .500000477f;
        
        if(type.IsForehandGroundStroke() && type.IsStrong() && type.IsSuperFar())
            result = .466667235f;
        
        #endregion
        
        #endregion
        
        #region BH
        
        #region Weak power
        
        if(type.IsBackhandGroundStroke() && type.IsWeak() && type.IsOptimal())
            result = .566667557f;
        
        // Far and SuperFar share one value here, so a weak backhand lasts equally long at either
        // distance.
        if(type.IsBackhandGroundStroke() && type.IsWeak() && type.IsFar())
            result = .733337402f;
        
        if(type.IsBackhandGroundStroke() && type.IsWeak() && type.IsSuperFar())
            result = .733337402f;
        
        #endregion
        
        #region Medium power
        
        if(type.IsBackhandGroundStroke() && type.IsMedium() && type.IsOptimal())
            result = .533334672f;
        
        if(type.IsBackhandGroundStroke() && type.IsMedium() && type.IsFar())
            result = .466667235f;
        
        if(type.IsBackhandGroundStroke() && type.IsMedium() && type.IsSuperFar())
            result = 0.466671f;
        
        #endregion
        
        #region Strong power
        
        // Strong backhands get longer as distance grows, from about 0.433 at Optimal to 0.5 at Far
        // and about 0.7 at SuperFar.
        if(type.IsBackhandGroundStroke() && type.IsStrong() && type.IsOptimal())
            result = .433334410f;
        
        if(type.IsBackhandGroundStroke() && type.IsStrong() && type.IsFar())
            result = .500000000f;
        
        if(type.IsBackhandGroundStroke() && type.IsStrong() && type.IsSuperFar())
            result = .700000822f;
        
        #endregion
        
        #endregion
        
        #endregion
        
        #region Volley
        #region FH
        
        #region Weak power
        
        // Weak and medium forehand volleys give identical times for each distance, so the power
        // level only changes the result once it reaches Strong.
        if(type.IsForehandVolley() && type.IsWeak() && type.IsOptimal())
            result = .333334029f;
        
        if(type.IsForehandVolley() && type.IsWeak() && type.IsFar())
            result = .466667235f;
        
        if(type.IsForehandVolley() && type.IsWeak() && type.IsSuperFar())
            result = .466667235f;
        
        #endregion
        
        #region Medium power
        
        if(type.IsForehandVolley() && type.IsMedium() && type.IsOptimal())
            result = .333334029f;

        if(type.IsForehandVolley() && type.IsMedium() && type.IsFar())
            result = .466667235f;

        if(type.IsForehandVolley() && type.IsMedium() && type.IsSuperFar())
            result = .466667235f;
        
        #endregion
        
        #region Strong power
        
        // All three strong forehand volley distances share one value, so distance has no effect at
        // this power.
        if(type.IsForehandVolley() && type.IsStrong() && type.IsOptimal())
            result = .400001519f;
        
        if(type.IsForehandVolley() && type.IsStrong() && type.IsFar())
            result = .400001519f;
        
        if(type.IsForehandVolley() && type.IsStrong() && type.IsSuperFar())
            result = .400001519f;
        
        #endregion
        
        #endregion
        
        #region BH
        
        #region Weak power
        
        // Weak and medium backhand volleys share their values, with Far and SuperFar both longer
        // than Optimal.
        if(type.IsBackhandVolley() && type.IsWeak() && type.IsOptimal())
            result = .666671753f;
        
        if(type.IsBackhandVolley() && type.IsWeak() && type.IsFar())
            result = .866668701f;
        
        if(type.IsBackhandVolley() && type.IsWeak() && type.IsSuperFar())
            result = .866668701f;
        
        #endregion
        
        #region Medium power
        
        if(type.IsBackhandVolley() && type.IsMedium() && type.IsOptimal())
            result = .666671753f;
        
        if(type.IsBackhandVolley() && type.IsMedium() && type.IsFar())
            result = .866668701f;
        
        if(type.IsBackhandVolley() && type.IsMedium() && type.IsSuperFar())
            result = .866668701f;
        
        #endregion
        
        #region Strong power
        
        // Strong backhand volleys share one value across all distances, and it is shorter than the
        // weak and medium ones.
        if(type.IsBackhandVolley() && type.IsStrong() && type.IsOptimal())
            result = .466667235f;
        
        if(type.IsBackhandVolley() && type.IsStrong() && type.IsFar())
            result = .466667235f;
        
        if(type.IsBackhandVolley() && type.IsStrong() && type.IsSuperFar())
            result = .466667235f;
        
        #endregion
        
        #endregion
        #endregion
        
        // Holds either the default or the last matching assignment.
        return result;
    }
    
    private static float GetStrokeContactDuration(StrokeType type)
    {
        // Fallback contact window, kept when no predicate below matches.
        float result = 0.1f;
        
        // Service and forehand smash both use .666666687 / 4, about 0.1667 s. The division is
        // folded into a constant at compile time.
        if(type.IsService())
            result = .666666687f / 4f;
        
        if(type.IsSmashForehand())
            result = .666666687f / 4f;
        
        if(type.IsSmashBackhand())
            result = 0.06666667f;
        
        if(type.IsSmashStepBack())
            result = 0.1f;
        
        if(type.IsCloseToBody())
            result = 0.06666667f;
        
        #region GroundStrokes
        #region FH
        
        #region Weak power
        
        // These entries follow the same side, power and distance pattern and the same last-match
        // order as the duration table. The values are set independently, so editing one table
        // leaves the other unchanged.
        if(type.IsForehandGroundStroke() && type.IsWeak() && type.IsOptimal())
            result = 0.06666667f;
        
        if(type.IsForehandGroundStroke() && type.IsWeak() && type.IsFar())
            result = 0.06666667f;
        
        if(type.IsForehandGroundStroke() && type.IsWeak() && type.IsSuperFar())
            result = 0.06666666f;
        
        #endregion
        
        #region Medium power
        
        if(type.IsForehandGroundStroke() && type.IsMedium() && type.IsOptimal())
            result = .666666687f / 4f;

        if(type.IsForehandGroundStroke() && type.IsMedium() && type.IsFar())
            result = 0.1f;

        if(type.IsForehandGroundStroke() && type.IsMedium() && type.IsSuperFar())
            result = 0.06666667f;
        
        #endregion
        
        #region Strong power
        
        if(type.IsForehandGroundStroke() && type.IsStrong() && type.IsOptimal())
            result = 0.06666667f;
        
        if(type.IsForehandGroundStroke() && type.IsStrong() && type.IsFar())
            result = 0.1f;
        
        if(type.IsForehandGroundStroke() && type.IsStrong() && type.IsSuperFar())
            result = 0.1f;
        
        #endregion
        
        #endregion
        
        #region BH
        
        #region Weak power
        
        if(type.IsBackhandGroundStroke() && type.IsWeak() && type.IsOptimal())
            result = 0.1f;
        
        if(type.IsBackhandGroundStroke() && type.IsWeak() && type.IsFar())
            result = 0.1f;
        
        if(type.IsBackhandGroundStroke() && type.IsWeak() && type.IsSuperFar())
            result = 0.1333333f;
        
        #endregion
        
        #region Medium power
        
        if(type.IsBackhandGroundStroke() && type.IsMedium() && type.IsOptimal())
            result = 0.1f;
        
        if(type.IsBackhandGroundStroke() && type.IsMedium() && type.IsFar())
            result = 0.1333333f;
        
        if(type.IsBackhandGroundStroke() && type.IsMedium() && type.IsSuperFar())
            result = 0.1333333f;
        
        #endregion
        
        #region Strong power
        
        if(type.IsBackhandGroundStroke() && type.IsStrong() && type.IsOptimal())
            result = 0.06666667f;
        
        if(type.IsBackhandGroundStroke() && type.IsStrong() && type.IsFar())
            result = 0.1333333f;
        
        // At 0.2 s, the strong backhand at SuperFar is the largest contact window in this method.
        if(type.IsBackhandGroundStroke() && type.IsStrong() && type.IsSuperFar())
            result = 0.2f;
        
        #endregion
        
        #endregion
        
        #endregion
        
        #region Volley
        #region FH
        
        #region Weak power
        
        // Weak and medium forehand volleys all use 0.1 s, whatever the distance.
        if(type.IsForehandVolley() && type.IsWeak() && type.IsOptimal())
            result = 0.1f;
        
        if(type.IsForehandVolley() && type.IsWeak() && type.IsFar())
            result = 0.1f;
        
        if(type.IsForehandVolley() && type.IsWeak() && type.IsSuperFar())
            result = 0.1f;
        
        #endregion
        
        #region Medium power
        
        if(type.IsForehandVolley() && type.IsMedium() && type.IsOptimal())
            result = 0.1f;

        if(type.IsForehandVolley() && type.IsMedium() && type.IsFar())
            result = 0.1f;

        if(type.IsForehandVolley() && type.IsMedium() && type.IsSuperFar())
            result = 0.1f;
        
        #endregion
        
        #region Strong power
        
        // Strong volleys on both sides use half of .0666666701, about 0.0333 s, which is the
        // shortest window here.
        if(type.IsForehandVolley() && type.IsStrong() && type.IsOptimal())
            result = .0666666701f / 2f;
        
        if(type.IsForehandVolley() && type.IsStrong() && type.IsFar())
            result = .0666666701f / 2f;
        
        if(type.IsForehandVolley() && type.IsStrong() && type.IsSuperFar())
            result = .0666666701f / 2f;
        
        #endregion
        
        #endregion
        
        #region BH
        
        #region Weak power
        
        // Weak and medium backhand volleys all use about 0.0667 s, whatever the distance.
        if(type.IsBackhandVolley() && type.IsWeak() && type.IsOptimal())
            result = 0.06666667f;
        
        if(type.IsBackhandVolley() && type.IsWeak() && type.IsFar())
            result = 0.06666667f;
        
        if(type.IsBackhandVolley() && type.IsWeak() && type.IsSuperFar())
            result = 0.06666667f;
        
        #endregion
        
        #region Medium power
        
        if(type.IsBackhandVolley() && type.IsMedium() && type.IsOptimal())
            result = 0.06666667f;
        
        if(type.IsBackhandVolley() && type.IsMedium() && type.IsFar())
            result = 0.06666667f;
        
        if(type.IsBackhandVolley() && type.IsMedium() && type.IsSuperFar())
            result = 0.06666667f;
        
        #endregion
        
        #region Strong power
        
        if(type.IsBackhandVolley() && type.IsStrong() && type.IsOptimal())
            result = .0666666701f / 2f;
        
        if(type.IsBackhandVolley() && type.IsStrong() && type.IsFar())
            result = .0666666701f / 2f;
        
        if(type.IsBackhandVolley() && type.IsStrong() && type.IsSuperFar())
            result = .0666666701f / 2f;
        
        #endregion
        
        #endregion
        #endregion
        // Holds either the default or the last matching assignment.
        return result;
    }
}
