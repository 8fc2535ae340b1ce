/*
 * Drives leg, facing and stamina animator parameters for every player visual on each execution.
 * Players are split into those with a Movement component and idle ones without it. Both groups get
 * the serve-walk and ball animation flag, a facing eased toward a target, run and side-walk
 * speeds, and a stamina blend value. Moving players take their moving, running and side-stepping
 * flags from movement, jogging and the visual's prepare state, while idle players have all three
 * cleared. The facing target is the court forward direction, which comes from the player's z,
 * unless the player is moving freely, in which case it is the velocity direction.
 */
using Entitas;
using UnityEngine;

public class LegsVisualAnimationSystem : IExecuteSystem
{
    private readonly GameContext _gameContext;
    private readonly IGroup<GameEntity> _movingCharacterGroup;
    private readonly IGroup<GameEntity> _idleCharacterGroup;
    private readonly IGroup<GameEntity> _overwrittenGroup;
    private readonly IGroup<GameStateEntity> _gameRulesGroup;
    /// <summary>
    /// Holds the speed-handicap curve value at 0, read once at construction.
    /// GetStaminaBlendParameter uses it as the fraction of max speed that sets the blend's zero
    /// point.
    /// </summary>
    private readonly float _maxMovementHandicap;

    public LegsVisualAnimationSystem(
        GameContext gameContext,
        GameStateContext gameStateContext,
        StaminaParameters staminaParameters)
    {
        _gameContext = gameContext;

        _movingCharacterGroup = gameContext.GetGroup(GameMatcher.AllOf(
                                                         GameMatcher.Player,
                                                         GameMatcher.CharacterVisual,
                                                         GameMatcher.GameplayAttributes,
                                                         GameMatcher.Movement,
                                                         GameMatcher.Position,
                                                         GameMatcher.Team));

        _idleCharacterGroup = gameContext.GetGroup(GameMatcher.AllOf(
                                                       GameMatcher.Player,
                                                       GameMatcher.CharacterVisual,
                                                       GameMatcher.GameplayAttributes,
                                                       GameMatcher.Position,
                                                       GameMatcher.Team).NoneOf(
                                                       GameMatcher.Movement));

        _gameRulesGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(
                                                        GameStateMatcher.Rules));

        _maxMovementHandicap = staminaParameters.SpeedHandicapCurve.Evaluate(0);
    }

    public void Execute()
    {
        foreach (var playerEntity in _movingCharacterGroup.GetEntities())
        {
            SetMovementState(playerEntity);
            // With a lerp factor of 0.1, the stored facing moves 10% of the remaining difference
            // toward the target on each execution.
            SetOrientation(playerEntity.characterVisual, GetOrientation(playerEntity), 0.1f);

            // The same flag feeds both SetServeWalk and AnimateBall, so the walk and the ball
            // animation always switch together.
            bool isServeWalk = GetServeWalk(playerEntity);
            playerEntity.characterVisual.Visual.SetServeWalk(isServeWalk);
            playerEntity.characterVisual.Visual.AnimateBall(isServeWalk);

            Vector3 characterRight = GetCourtRightDirection(playerEntity);
            playerEntity.characterVisual.Visual.SetRunSpeed(GetCharacterMaxRunSpeed(playerEntity));
            // Side-walk speed is 40% of the max run speed, so CharacterSpeed 5 gives 2. It is
            // passed together with the court right direction.
            playerEntity.characterVisual.Visual.SetSideWalkSpeed(0.4f * GetCharacterMaxRunSpeed(playerEntity), characterRight);
            playerEntity.characterVisual.Visual.SetStamina(GetStaminaBlendParameter(playerEntity));
        }

        // Idle players have their moving flags cleared outright. Unlike moving players, the
        // visual's last-frame position delta is not consulted here.
        foreach (var playerEntity in _idleCharacterGroup)
        {
            playerEntity.characterVisual.Visual.SetMoving(false);
            playerEntity.characterVisual.Visual.SetRunning(false);
            playerEntity.characterVisual.Visual.SetSideSteppig(false);

            bool isServeWalk = GetServeWalk(playerEntity);
            playerEntity.characterVisual.Visual.SetServeWalk(isServeWalk);
            playerEntity.characterVisual.Visual.AnimateBall(isServeWalk);

            SetOrientation(playerEntity.characterVisual, GetOrientation(playerEntity), 0.1f);

            Vector3 characterRight = GetCourtRightDirection(playerEntity);
            playerEntity.characterVisual.Visual.SetRunSpeed(GetCharacterMaxRunSpeed(playerEntity));
            playerEntity.characterVisual.Visual.SetSideWalkSpeed(0.4f * GetCharacterMaxRunSpeed(playerEntity), characterRight);
            playerEntity.characterVisual.Visual.SetStamina(GetStaminaBlendParameter(playerEntity));
        }
    }

    private float GetCharacterMaxRunSpeed(GameEntity playerEntity)
    {
        return playerEntity.gameplayAttributes.CharacterSpeed;
    }

    /// <summary>
    /// Returns the max speed for the current gait: the full CharacterSpeed, or 18% of it while
    /// jogging.
    /// </summary>
    private float GetCharacterCurrentMovementMaxSpeed(GameEntity playerEntity)
    {
        float movementSpeed = playerEntity.gameplayAttributes.CharacterSpeed;
        if (playerEntity.isJogging)
        {
            movementSpeed = playerEntity.gameplayAttributes.CharacterSpeed * 0.18f;
        }

        return movementSpeed;
    }

    /// <summary>
    /// The same 18% jogging scale is applied as for the max speed, so the scale cancels in the
    /// stamina blend ratio.
    /// </summary>
    private float GetCharacterCurrentMovementSpeed(GameEntity playerEntity)
    {
        float movementSpeed = playerEntity.speed.Value;
        if (playerEntity.isJogging)
        {
            movementSpeed = playerEntity.speed.Value * 0.18f;
        }

        return movementSpeed;
    }

    /// <summary>
    /// Maps current speed linearly so that the handicapped minimum gives 0 and the max gives 1.
    /// With max 5 and handicap 0.4, the minimum is 3, and speed 4 gives (4 - 3) / (5 - 3) = 0.5.
    /// The result is not clamped, so speeds below the minimum give negative values.
    /// </summary>
    private float GetStaminaBlendParameter(GameEntity playerEntity)
    {
        float currentSpeed = GetCharacterCurrentMovementSpeed(playerEntity);
        float maxSpeed = GetCharacterCurrentMovementMaxSpeed(playerEntity);
        float minSpeed = maxSpeed * (1f - _maxMovementHandicap);

        return (currentSpeed - minSpeed) / (maxSpeed - minSpeed);
    }

    /// <summary>
    /// Running and side-stepping exclude each other through isJogging, and both are suppressed
    /// while the visual is in prepare. The Moving flag itself still follows movement.
    /// </summary>
    private void SetMovementState(GameEntity playerEntity)
    {
        bool movement = IsPlayerMoving(playerEntity);
        bool canMove = !playerEntity.characterVisual.Visual.GetPrepare();

        playerEntity.characterVisual.Visual.SetMoving(movement);
        playerEntity.characterVisual.Visual.SetRunning(movement && canMove && !playerEntity.isJogging);
        playerEntity.characterVisual.Visual.SetSideSteppig(movement && canMove && playerEntity.isJogging);
    }

    private bool IsPlayerMoving(GameEntity playerEntity)
    {
        return playerEntity.hasMovement ||
               playerEntity.characterVisual.Visual.LastFramePositionDelta > 0.05f;
    }

    private bool GetServeWalk(GameEntity playerEntity)
    {
        return playerEntity.hasServer &&
               !playerEntity.isServing &&
               !playerEntity.hasStroking &&
               !playerEntity.isStroker;
    }

    /// <summary>
    /// Returns speed times the unit direction from the movement's initial position to its target. A
    /// zero-length path gives a zero vector, because normalizing a near-zero vector in Unity
    /// returns zero.
    /// </summary>
    private Vector3 GetVelocity(GameEntity playerEntity)
    {
        return playerEntity.movement.Speed *
               (playerEntity.movement.TargetPosition -
                playerEntity.movement.ParametricInitialPosition)
               .normalized;
    }

    /// <summary>
    /// The player faces court forward when covering: in prepare, without movement, recovering,
    /// waiting to serve for the serving team, or side-walking. Only free running faces along the
    /// velocity.
    /// </summary>
    private Vector2 GetOrientation(GameEntity playerEntity)
    {
        Vector2 orientation;

        var isServing = _gameContext.TeamIsServing(playerEntity.team.Team) &&
                        playerEntity.hasServer &&
                        !playerEntity.isServing;

        var isSideways = playerEntity.hasMovement && playerEntity.movement.IsSidewalking();

        var isCovering = (playerEntity.characterVisual.Visual.GetPrepare() ||
                           !playerEntity.hasMovement ||
                           playerEntity.hasRecoverTime) ||
                         isServing || isSideways;

        if (isCovering)
        {
            orientation = GetCourtForwardDirection(playerEntity).To2d();
        }
        else
        {
            orientation = GetVelocity(playerEntity).To2d().normalized;
        }

        return orientation;
    }

    private void SetOrientation(CharacterVisualComponent visual, Vector2 orientation, float lerp)
    {
        visual.Orientation = Vector2.Lerp(visual.Orientation, orientation, lerp);
        // The eased 2D orientation is stored back in the component, so the next call lerps from
        // that stored value rather than from the transform.
        visual.Visual.transform.rotation = Quaternion.LookRotation(visual.Orientation.To3d());
    }

    private Vector3 GetCourtRightDirection(GameEntity entity)
    {
        // Right is the cross product of up and forward. For forward (0,0,-1) this gives (-1,0,0).
        return Vector3.Cross(Vector3.up, GetCourtForwardDirection(entity)).normalized;
    }

    private Vector3 GetCourtForwardDirection(GameEntity entity)
    {
        // Points from the player's z toward the plane z = 0. z = 4 gives (0,0,-1) and z = -3 gives
        // (0,0,1). At z = 0 the vector is zero.
        return (-new Vector3(0, 0, entity.position.Position.z)).normalized;
    }
}
