/*
 * Static math for aiming. IncrementTriangleWave bounces a value between 0 and an amplitude, and
 * the caller keeps its direction in flip, passed by ref. ERF underlies GetChance and CDF, a
 * zero-mean normal distribution, and GetXForCDF inverts CDF by stepped search.
 */
using UnityEngine;

public static class AimUtil
{
    /// <summary>
    /// Moves value by flip*delta scaled by Envelope(value/amplitude clamped to 0..1), then reflects
    /// off either bound and reverses flip. For example, amplitude 1, value 0.9, delta 0.3, flip 1
    /// and envelope 1 give 1.2, which reflects to 0.8 with flip -1. When amplitude is not above
    /// delta the value is pinned to 0.
    /// </summary>
    public static float IncrementTriangleWave(float amplitude, ref float flip, float value, float delta, System.Func<float, float> Envelope)
    {
        value += flip * delta * Envelope(Mathf.Min(Mathf.Max(value / amplitude, 0f), 1f));

        if (amplitude > delta)
        {
            if (value > amplitude)
            {
                value -= 2 * (value - amplitude);
                flip *= -1;
            }
            else if (value < 0f)
            {
                value = -value;
                flip *= -1;
            }
        }
        else
        {
            value = 0;
        }

        if (value.Equals(float.NaN))
        {
            return 0;
        }

        return value;
    }


    public static float GetChance(float k, float validSpace, float cursorSpeed)
    {
        return ERF(k * validSpace / cursorSpeed);
    }

    public static float ERF(float x) // (Error Function)
    {
        // erf(-x) = -erf(x), so the approximation below only handles x ≥ 0.
        if (x < 0f)
        {
            return -ERF(-x);
        }

        float a = 0.3275911f;
        float p = 1f / (1f + a * x);
        float A1 = +0.254829592f;
        float A2 = -0.284496736f;
        float A3 = +1.421413741f;
        float A4 = -1.453152027f;
        float A5 = +1.061405429f;

        return 1f - (A1 * p + A2 * p * p + A3 * p * p * p + A4 * p * p * p * p + A5 * p * p * p * p * p) * Mathf.Exp(-(x * x));
    }

    public static float CDF(float stdDeviation, float x)
    {
        float erfA = x / (Mathf.Sqrt(2f) * stdDeviation);
        return 0.5f * (1f + ERF(erfA));
    }

    /// <summary>
    /// Despite the name, this does not halve an interval. Starting at 0, it steps σ/(1+i) toward
    /// the target and stops once CDF is within 0.01 or after maxDepthBinarySearch passes. For σ 1
    /// and target 0.84, CDF(0) is 0.5, the first step reaches x 1 where CDF ≈ 0.841, and the search
    /// stops.
    /// </summary>
    public static float GetXForCDF(float stdDeviation, float cdfExpectedValue, int maxDepthBinarySearch)
    {
        // Binary search
        float testX = 0f;
        float cdfY = CDF(stdDeviation, testX);
        float error = Mathf.Abs(cdfExpectedValue - cdfY);

        for (int i = 0; i < maxDepthBinarySearch && error > 0.01f; i++)
        {
            float moveFactor = 1f;
            if (cdfExpectedValue - cdfY < 0)
            {
                moveFactor = -1f;
            }

            testX += stdDeviation * moveFactor / (1f + i);
            cdfY = CDF(stdDeviation, testX);
            error = Mathf.Abs(cdfExpectedValue - cdfY);
        }

        return testX;
    }
}
