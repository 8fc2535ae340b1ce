using System;

/// <summary>
/// Date helpers for server timestamps.
/// </summary>
public static class Utilities
{
    /// <summary>
    /// A UTC date as Unix seconds.
    /// </summary>
    public static long TotalSeconds(DateTime date)
    {
        return (long)(date - MetagameUtil.Epoch).TotalSeconds;
    }
}
