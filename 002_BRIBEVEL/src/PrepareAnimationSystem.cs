/*
 * For each ball in flight and each receiving or serving player with a predicted stroke contact,
 * picks a stroke type and its prepare clip length, then counts that length back in ticks from the
 * contact tick. When the player's clock enters the window from that tick through an input
 * tolerance, the prepare animation is triggered. Outside the window the stroke parameters are
 * reset. A player who is already stroking only has prepare switched off. Tick conversions here use
 * the unscaled fixed delta time.
 */
using Entitas;
using UnityEngine;

public class PrepareAnimationSystem : IExecuteSystem
{
    private GameContext _gameContext;
    private GameplayConfig _config;
    private readonly IGroup<GameEntity> _playerPrepareGroup;
    private readonly IGroup<GameEntity> _strokeableBallGroup;

    public PrepareAnimationSystem(GameContext gameContext, GameplayConfig config)
    {
        _gameContext = gameContext;
        _config = config;
        _playerPrepareGroup = gameContext.GetGroup(GameMatcher.AllOf(
            GameMatcher.CharacterVisual,
            GameMatcher.Clock,
            GameMatcher.GameplayAttributes,
            GameMatcher.Player,
            GameMatcher.StrokeContact).AnyOf(
            GameMatcher.Receiver,
            GameMatcher.Serving));
        _strokeableBallGroup = gameContext.GetGroup(GameMatcher.AllOf(
            GameMatcher.Ball,
            GameMatcher.FlightState));
    }

    public void Execute()
    {
        foreach (var ballEntity in _strokeableBallGroup)
        {
            foreach (var playerEntity in _playerPrepareGroup)
            {
                // Once Stroking is present, prepare is switched off on each tick instead of the
                // window being evaluated.
                if (!playerEntity.hasStroking)
                {
                    var strokeType = GetStrokeType(ballEntity, playerEntity);
                    var prepareLength = GetPrepareLength(playerEntity.characterVisual.Visual, strokeType);

                    var currentTicks = playerEntity.clock.Tick;
                    var prepareTicks = GetPrepareTick(playerEntity.strokeContact.StrokeTick, prepareLength);
                    // The tolerance includes the prepare length again, so the window ends after
                    // the contact tick. With a 0.02 step, length 0.4, tolerance 0.1 and a local
                    // player, the window runs from contact - 20 to contact - 20 + 25 = contact +
                    // 5.
                    var lastInputToleranceTicks = prepareTicks + GetStrokeInputToleranceTicks(playerEntity, prepareLength);

                    // The reset runs on every tick outside the window, both before it and after
                    // it.
                    if (currentTicks < prepareTicks ||
                        lastInputToleranceTicks < currentTicks)
                    {
                        playerEntity.characterVisual.Visual.ResetStrokeParameters();
                    }

                    // The trigger fires only while prepare is off, so it normally fires once, on
                    // the first tick inside the window.
                    if (prepareTicks <= currentTicks &&
                        currentTicks <= lastInputToleranceTicks &&
                        !playerEntity.characterVisual.Visual.GetPrepare())
                    {
                        TriggerPrepare(playerEntity, strokeType);
                    }
                }
                else
                {
                    playerEntity.characterVisual.Visual.SetPrepare(false);
                }
            }
        }
    }

    /// <summary>
    /// Rounds the clip length to whole ticks and counts back from the contact tick. 0.4 at a 0.02
    /// step is 20 ticks, so contact tick 300 gives 280.
    /// </summary>
    private int GetPrepareTick(int strokePointTick, float prepareLength)
    {
        int prepareTicks = Mathf.RoundToInt(prepareLength / _gameContext.timeScale.unscaledFixedDeltaTime);
        return strokePointTick - prepareTicks;
    }

    private int GetPrepareStartTick(float ballFlightTime, int strokePointTicks, GameEntity expectedToStrokeEntity, float prepareLength)
    {
        int prepareTicks = Mathf.RoundToInt(prepareLength / _gameContext.timeScale.unscaledFixedDeltaTime);
        int prepareStartOffsetTicks = Mathf.Max(0, strokePointTicks - prepareTicks);
        int ballFlyingTicksLeft = Mathf.RoundToInt(ballFlightTime / _gameContext.timeScale.unscaledFixedDeltaTime);
        return expectedToStrokeEntity.clock.Tick - ballFlyingTicksLeft + prepareStartOffsetTicks;
    }

    /// <summary>
    /// The tolerance adds the prepare length, the configured stroke time tolerance and, for remote
    /// players, the latency tolerance, then rounds once over the sum.
    /// </summary>
    private int GetStrokeInputToleranceTicks(GameEntity playerEntity, float prepareLength)
    {
        return Mathf.RoundToInt((prepareLength + _config.Parameters.StrokeTimeTolerance + GetLatency(playerEntity)) / _gameContext.timeScale.unscaledFixedDeltaTime);
    }

    /// <summary>
    /// Local players get no latency allowance, and all others get LatencyTolerance from config.
    /// </summary>
    private float GetLatency(GameEntity playerEntity)
    {
        float latency = 0f;
        if (!playerEntity.isLocal)
        {
            latency = _config.Parameters.LatencyTolerance;
        }

        return latency;
    }

    /// <summary>
    /// Defaults to 60% of max shot speed when no saved input exists. Otherwise it takes the
    /// magnitude of the saved initial velocity, and if there are several records the last one
    /// enumerated wins.
    /// </summary>
    private float GetSavedStrokeInputInitialSpeed(float maxShotSpeed, int playerId)
    {
        float savedInputInitialSpeed = 0.6f * maxShotSpeed; // brand new match
        foreach (var recordEntity in _gameContext.GetEntitiesWithSavedStrokeInput(playerId))
        {
            savedInputInitialSpeed = recordEntity.savedStrokeInput.InitialVelocity.magnitude;
        }

        return savedInputInitialSpeed;
    }

    /// <summary>
    /// Passes StrokeUtil the player's handedness, server status, shot speeds, time from the initial
    /// position, time to the ball's first bounce, reach, stroke distance, receive point, stroke
    /// point, and the stroke point's offset from the ball's start. Only the time from the initial
    /// position uses the scaled fixed delta.
    /// </summary>
    private StrokeType GetStrokeType(GameEntity ballEntity, GameEntity expectedToStrokeEntity)
    {
        return StrokeUtil.GetStrokeType(
            expectedToStrokeEntity.gameplayAttributes.LeftHanded,
            expectedToStrokeEntity.hasServer,
            expectedToStrokeEntity.gameplayAttributes.MaxShotSpeed,
            ballEntity.flightState.Constants.Power,
            GetSavedStrokeInputInitialSpeed(expectedToStrokeEntity.gameplayAttributes.MaxShotSpeed, expectedToStrokeEntity.player.Id),
            expectedToStrokeEntity.strokeContact.TicksFromInitialPosition * _gameContext.timeScale.scaledFixedDeltaTime,
            ballEntity.flightState.Trajectory().TimeTillNthBounce(1),
            expectedToStrokeEntity.gameplayAttributes.Reach,
            CharacterUtil.CharacterReachCenterHeight(expectedToStrokeEntity.gameplayAttributes),
            expectedToStrokeEntity.strokeContact.ScoreVariables.StrokeDistance,
            GetReceivePosition(expectedToStrokeEntity),
            expectedToStrokeEntity.strokeContact.StrokePoint,
            expectedToStrokeEntity.strokeContact.StrokePoint - ballEntity.flightState.InitialPosition);
    }

    /// <summary>
    /// Uses the ball reception point first, then the movement target, then the current position.
    /// </summary>
    private Vector3 GetReceivePosition(GameEntity expectedToStrokeEntity)
    {
        Vector3 position = expectedToStrokeEntity.position.Position;

        if (expectedToStrokeEntity.hasBallReception)
        {
            position = expectedToStrokeEntity.ballReception.Position;
        }
        else if (expectedToStrokeEntity.hasMovement)
        {
            position = expectedToStrokeEntity.movement.TargetPosition;
        }

        return position;
    }

    /// <summary>
    /// Later matches overwrite earlier ones, so a type that passes several checks gets the last
    /// matching length. A type that matches none gets 0, which puts the prepare tick on the contact
    /// tick itself.
    /// </summary>
    private float GetPrepareLength(CharacterVisual visual, StrokeType type)
    {
        float length = 0;

        if (type.IsService())
        {
            length = 0.466671f;
        }
        if (type.IsSmashForehand())
        {
            length = 0.666667f;
        }
        if (type.IsSmashBackhand())
        {
            length = 0.500001f;
        }
        if (type.IsSmashStepBack())
        {
            length = 0.4000006f;
        }
        if (type.IsCloseToBody())
        {
            length = 0.2000027f;
        }
        if (type.IsForehandGroundStroke() && type.IsWeak() && type.IsOptimal())
        {
            length = 0.4f;
        }
        if (type.IsForehandGroundStroke() && type.IsWeak() && type.IsFar())
        {
            length = 0.3333335f;
        }
        if (type.IsForehandGroundStroke() && type.IsWeak() && type.IsSuperFar())
        {
            length = 0.4000006f;
        }
        if (type.IsForehandGroundStroke() && type.IsMedium() && type.IsOptimal())
        {
            length = 0.4333334f;
        }
        if (type.IsForehandGroundStroke() && type.IsMedium() && type.IsFar())
        {
            length = 0.3333335f;
        }
        if (type.IsForehandGroundStroke() && type.IsMedium() && type.IsSuperFar())
        {
            length = 0.5f;
        }
        if (type.IsForehandGroundStroke() && type.IsStrong() && type.IsOptimal())
        {
            length = 0.3666668f;
        }
        if (type.IsForehandGroundStroke() && type.IsStrong() && type.IsFar())
        {
            length = 0.3333335f;
        }
        if (type.IsForehandGroundStroke() && type.IsStrong() && type.IsSuperFar())
        {
            length = 0.4666672f;
        }
        if (type.IsForehandVolley() && type.IsStrong() && type.IsOptimal())
        {
            length = 0.2000008f;
        }
        if (type.IsForehandVolley() && type.IsWeak() && type.IsFar())
        {
            length = 0.2666664f;
        }
        if (type.IsForehandVolley() && type.IsWeak() && type.IsOptimal())
        {
            length = 0.2000008f;
        }
        if (type.IsBackhandGroundStroke() && type.IsWeak() && type.IsOptimal())
        {
            length = 0.4666672f;
        }
        if (type.IsBackhandGroundStroke() && type.IsWeak() && type.IsFar())
        {
            length = 0.3333359f;
        }
        if (type.IsBackhandGroundStroke() && type.IsWeak() && type.IsSuperFar())
        {
            length = 0.5333366f;
        }
        if (type.IsBackhandGroundStroke() && type.IsMedium() && type.IsOptimal())
        {
            length = 0.4000015f;
        }
        if (type.IsBackhandGroundStroke() && type.IsMedium() && type.IsFar())
        {
            length = 0.3666687f;
        }
        if (type.IsBackhandGroundStroke() && type.IsMedium() && type.IsSuperFar())
        {
            length = 0.5333328f;
        }
        if (type.IsBackhandGroundStroke() && type.IsStrong() && type.IsOptimal())
        {
            length = 0.5000038f;
        }
        if (type.IsBackhandGroundStroke() && type.IsStrong() && type.IsFar())
        {
            length = 0.3333321f;
        }
        if (type.IsBackhandGroundStroke() && type.IsStrong() && type.IsSuperFar())
        {
            length = 0.5333366f;
        }
        if (type.IsBackhandVolley() && type.IsStrong() && type.IsOptimal())
        {
            length = 0.2666702f;
        }
        if (type.IsBackhandVolley() && type.IsWeak() && type.IsFar())
        {
            length = 0.1666679f;
        }
        if (type.IsBackhandVolley() && type.IsWeak() && type.IsOptimal())
        {
            length = 0.1666718f;
        }

        return length;
    }

    /// <summary>
    /// Sets prepare and the three distance flags, and fires the close-to-body trigger first when it
    /// applies. It then fires one trigger for each category the type matches: serve, each smash
    /// variant, ground stroke or volley side, and power.
    /// </summary>
    private void TriggerPrepare(GameEntity playerEntity, StrokeType strokeType)
    {
        var character = playerEntity.characterVisual;
        character.Visual.SetPrepare(true);

        if (strokeType.IsCloseToBody())
        {
            character.Visual.TriggerCloseToBody();
        }

        character.Visual.SetOptimal(strokeType.IsOptimal());
        character.Visual.SetFar(strokeType.IsFar());
        character.Visual.SetSuperFar(strokeType.IsSuperFar());

        if (strokeType.IsService())
        {
            character.Visual.TriggerServe();
        }

        if (strokeType.IsSmashForehand())
        {
            character.Visual.TriggerSmashForehand();
        }

        if (strokeType.IsSmashBackhand())
        {
            character.Visual.TriggerSmashBackhand();
        }

        if (strokeType.IsSmashStepBack())
        {
            character.Visual.TriggerSmashStepBack();
        }

        if (strokeType.IsForehandGroundStroke())
        {
            character.Visual.TriggerForehandGroundStroke();
        }

        if (strokeType.IsBackhandGroundStroke())
        {
            character.Visual.TriggerBackhandGroundStroke();
        }

        if (strokeType.IsForehandVolley())
        {
            character.Visual.TriggerForehandVolley();
        }

        if (strokeType.IsBackhandVolley())
        {
            character.Visual.TriggerBackhandVolley();
        }

        if (strokeType.IsWeak())
        {
            character.Visual.TriggerWeak();
        }

        if (strokeType.IsMedium())
        {
            character.Visual.TriggerMedium();
        }

        if (strokeType.IsStrong())
        {
            character.Visual.TriggerStrong();
        }
    }
}
