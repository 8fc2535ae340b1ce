/*
 * Builds ball-trajectory previews for aiming players and hides them when they no longer apply.
 * While any entity is flagged ShowTrajectoryDuringSwipe, a touch start sets up every enabled
 * trajectory visual, and a move or hold refreshes the visible ones that lack a Timer. For other
 * players, only a saved stroke input triggers that refresh, and aiming without one hides all
 * trajectory visuals. SetupSwipe computes each preview from the ball's stroke contact, the owner's
 * aim and the rules' net height. Expired visuals are hidden last.
 */
using Entitas;
using UnityEngine;

/// <summary>
/// The trajectories are active only when the service is in progress, lost time show up immediately and are removed
/// after the service. The ball trajectory will be recalculated while the player is swiping
/// </summary>
public class TrajectoryDrawSystem : IExecuteSystem
{
    private readonly GameContext _gameContext;
    private readonly IGroup<GameEntity> _endedVisibleGroup;
    private readonly IGroup<GameEntity> _trajectoryVisualGroup;
    private readonly IGroup<GameEntity> _enabledGroup;
    private readonly IGroup<GameEntity> _expiredGroup;
    private readonly IGroup<GameEntity> _ballGroup;
    private readonly IGroup<GameEntity> _swipeAlwaysGroup;
    private readonly IGroup<GameEntity> _notSwipeAlwaysGroup;
    private readonly IGroup<GameStateEntity> _rulesGroup;
    private readonly IGroup<InputEntity> _inputBeganGroup; 
    private readonly IGroup<InputEntity> _inputMovedGroup;
    private readonly IGroup<GameEntity> _savedInputGroup;

    public TrajectoryDrawSystem(GameContext gameContext, InputContext inputContext, GameStateContext gameStateContext)
    {
        _gameContext = gameContext;
        _trajectoryVisualGroup = gameContext.GetGroup(GameMatcher.TrajectoryVisual);
        _enabledGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.TrajectoryVisual, GameMatcher.Owner, GameMatcher.Enabled));
        _endedVisibleGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.TrajectoryVisual, GameMatcher.Owner, GameMatcher.Visible).NoneOf(GameMatcher.Timer));
        _expiredGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.TrajectoryVisual, GameMatcher.Owner, GameMatcher.Expired));
        _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.StrokeContact));
        _savedInputGroup = gameContext.GetGroup(GameMatcher.SavedStrokeInput);
        _rulesGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(GameStateMatcher.Rules));
        
        _inputBeganGroup = inputContext.GetGroup(InputMatcher.TouchBegan);
        _inputMovedGroup = inputContext.GetGroup(InputMatcher.AnyOf(InputMatcher.TouchMoved, InputMatcher.TouchHold));
        
        _swipeAlwaysGroup = gameContext.GetGroup(GameMatcher.ShowTrajectoryDuringSwipe);
        _notSwipeAlwaysGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Player).NoneOf(GameMatcher.ShowTrajectoryDuringSwipe));
    }

    public void Execute()
    {
        // Order matters: ForceHide in the second step can undo setups from the first. HideExpired
        // runs last, so a visual rebuilt this frame but already expired still ends hidden.
        UpdateSwipeAlways();
        UpdateSwipeOnSavedInputOnly();
        HideExpired();
    }

    /// <summary>
    /// Swipe input effects trajectory visual display update if it exceeded timer lost time.
    /// </summary>
    private void UpdateSwipeAlways()
    {
        foreach (GameEntity swipeAlwaysEntity in _swipeAlwaysGroup)
        {
            foreach (GameStateEntity rulesEntity in _rulesGroup)
            {
                // Input entities only gate and repeat the work and their data is not read, so two
                // began touches rebuild every enabled visual twice.
                foreach (InputEntity swipeInput in _inputBeganGroup)
                {
                    foreach (GameEntity trajectoryEntity in _enabledGroup)
                    {
                        SetupSwipe(trajectoryEntity, rulesEntity);
                    }
                }

                foreach (var swipeInput in _inputMovedGroup)
                {
                    UpdateVisibleSwipes(rulesEntity);
                }
            }
        }
    }
    
    /// <summary>
    /// There are shots which are locked, in this case trajectory shows only on saved input
    /// </summary>
    private void UpdateSwipeOnSavedInputOnly()
    {
        foreach (GameEntity notSwipeAlways in _notSwipeAlwaysGroup)
        {
            // ForceHide covers every trajectory visual, not only this player's, and runs once per
            // non-swipe player meeting the condition.
            if (notSwipeAlways.hasAim && _savedInputGroup.count == 0)
            {
                ForceHide();
            }
            
            foreach (GameStateEntity rulesEntity in _rulesGroup)
            {
                foreach (GameEntity savedInput in _savedInputGroup)
                {
                    UpdateVisibleSwipes(rulesEntity);
                }
            }   
        }
    }

    private void UpdateVisibleSwipes(GameStateEntity rulesEntity)
    {
        // Only visible visuals without a Timer are refreshed; those still carrying a Timer are
        // skipped.
        foreach (GameEntity trajectoryEntity in _endedVisibleGroup)
        {
            SetupSwipe(trajectoryEntity, rulesEntity);
        }
    }

    private void ForceHide()
    {
        foreach (GameEntity trajectoryEntity in _trajectoryVisualGroup)
        {
            trajectoryEntity.trajectoryVisual.Visual.Hide();
        }
    }
    
    private void HideExpired()
    {
        foreach (GameEntity trajectoryEntity in _expiredGroup)
        {
            trajectoryEntity.trajectoryVisual.Visual.Hide();
        }
    }

    private void SetupSwipe(GameEntity trajectoryEntity, GameStateEntity rulesEntity)
    {
        TrajectoryVisualComponent trajectoryVisualComponent = trajectoryEntity.trajectoryVisual;
        OwnerComponent ownerComponent = trajectoryEntity.owner;

        // With several balls in stroke contact, each one sets or hides the same visual, and the
        // last one enumerated decides the result.
        foreach (GameEntity ball in _ballGroup)
        {
            BallComponent ballComponent = ball.ball;
            StrokeContactComponent contact = ball.strokeContact;
            // The preview belongs to the player named by the visual's owner id; the lookup expects
            // exactly one such entity.
            GameEntity owner = _gameContext.GetEntitiesWithPlayer(ownerComponent.Id).SingleEntity();
            
            // The system is trying to avoid a NaN error on TrajectoryMath
            if (owner.hasAim && owner.aim.TimeToLand > 0.01f && !owner.hasStroking)
            {
                var strokePoint = contact.StrokePoint;

                // Net height is asked of the current rules for this aim direction and stroke
                // point.
                var netHeight = rulesEntity.rules.Rules.GetNetHeight(owner.aim.AimDirection, strokePoint);

                var letCollisionParameters =
                    new RealisticLetMath.LetCollisionParameters(0.01f, 0.3f);
                var ballParameters =
                    new RealisticLetMath.BallParameters(ballComponent.RadiusInFlight);
                // Built from the flight constants, the stroke point, the aim's original target and
                // TimeToLand, which the guard above keeps above 0.01 here.
                var initialVelocity =
                    TrajectoryMath.GetWorldSpaceInitialVelocity(ball.flightState.Constants, strokePoint,
                        owner.aim.OriginalTargetPosition,
                        owner.aim.TimeToLand);

                // Combines net height, stroke point, initial velocity and the ball's restitution,
                // radius and constants with fixed let-collision values.
                var newTennisBallTrajectory = new NewTennisBallTrajectory(netHeight, strokePoint,
                    initialVelocity, ball.flightState.Restitution, ballParameters, letCollisionParameters,
                    ball.flightState.Constants);

                var ballTrajectoryPreview = new BallTrajectoryPreview(30f, newTennisBallTrajectory);

                trajectoryVisualComponent.Visual.SetVisual(ballTrajectoryPreview);
            }
            else
            {
                // Reached when the owner has no aim, has a TimeToLand of 0.01 or less (for example
                // 0.005), or is already stroking.
                trajectoryVisualComponent.Visual.Hide();
            }
        }
    }
}
