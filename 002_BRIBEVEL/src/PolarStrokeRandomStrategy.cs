/*
 * Samples a stroke's landing point the same way as the intersection strategy but with no bounds
 * step: the spread comes from GameplayParameters, a random distance is capped at twice that spread
 * and given a random direction around the target, and the resulting point becomes an AimComponent
 * and initial velocity. No rectangle is consulted, so aims can land anywhere within the cap.
 */
using UnityEngine;

public class PolarStrokeRandomStrategy
{
    private GameplayParameters _configParameters;

    public PolarStrokeRandomStrategy(GameplayParameters configParameters)
    {
        _configParameters = configParameters;
    }

    /// <summary>
    /// Scales the score-based spread by the speed multiplier, e.g. 0.4 times 2 gives σ 0.8 and a
    /// cap of 1.6.
    /// </summary>
    public PolarRandomizedAim RandomInitialVelocityDependOnStrokeSpeed(TrajectoryMath.WorldConstants constants, float ballScore, float normalizedInputSpeed, Vector3 strokePoint, Vector3 targetPosition, float timeToLand)
    {
        float radialError                       = _configParameters.RadialErrorWithScoreTerm(ballScore);
        float standardDeviation                 = _configParameters.RadialStdDevErrorMultiplierWithInputNormalizedSpeed(normalizedInputSpeed) * radialError;
        float clampValue                        = 2 * standardDeviation;
        return RandomInitialVelocityInternal(constants, standardDeviation, strokePoint, targetPosition, clampValue, timeToLand);
    }

    public PolarRandomizedAim RandomInitialVelocityUniform(TrajectoryMath.WorldConstants constants, float ballScore, Vector3 strokePoint, Vector3 targetPosition, float timeToLand)
    {
        float standardDeviation                  = _configParameters.RadialErrorWithScoreTerm(ballScore);
        float clampValue                        = 2 * standardDeviation;
        return RandomInitialVelocityInternal(constants, standardDeviation, strokePoint, targetPosition, clampValue, timeToLand);
    }

    private PolarRandomizedAim RandomInitialVelocityInternal(TrajectoryMath.WorldConstants constants, float standardDeviation, Vector3 strokePoint, Vector3 targetPosition, float clampValue, float timeToLand)
    {
        // The lower bound 0.01 keeps the probability passed to AimUtil.GetXForCDF above zero; rand
        // is stored in RandomPolar along with the capped distance.
        float rand                              = UnityEngine.Random.Range(0.01f, 1f);
        float radialError                       = AimUtil.GetXForCDF(standardDeviation, rand, 10);
        radialError                             = Mathf.Min(clampValue, radialError);
        Vector2 randomDirection                 = radialError * UnityEngine.Random.insideUnitCircle.normalized;

        Vector3 aimPosition         = targetPosition + randomDirection.To3d();
        var aim = new AimComponent
        {
            AimDirection        = aimPosition - strokePoint,
            TimeToLand          = timeToLand,
            StrokeVelocity      = TrajectoryMath.GetWorldSpaceInitialVelocity(constants, strokePoint, aimPosition, timeToLand),
            TargetPosition = aimPosition
        };
        // Zeroed after the velocity is computed, so only AimDirection loses its height component.
        aim.AimDirection.y = 0;

        var randomPolar = new RandomPolarInputTypeComponent();
        randomPolar.C = standardDeviation;
        randomPolar.Rand = rand;
        randomPolar.RadialError = radialError;
        // The angle is measured against Vector2.up when strokePoint.z is negative and Vector2.down
        // otherwise.
        randomPolar.SignedAngleFromForwardDirection = Vector2.SignedAngle(randomDirection, Vector2.up * (strokePoint.z < 0 ? 1 : -1));
        return new PolarRandomizedAim(aim, randomPolar);
    }
}
