/*
 * Shows the official-review visuals while an official-review game-state entity exists, and hides
 * them when none does. To show them, it predicts where an in-game ball in flight first bounces. It
 * passes that point, the ball's direction at the bounce and a forward vector derived from the
 * local player's position to each view. The Visible flag splits the review visuals into two
 * groups, so each pass only touches the visuals whose state must change.
 */
using Entitas;
using UnityEngine;

public class OfficialReviewVisualSystem : IExecuteSystem 
{
    private readonly GameplayConfig _config;
    
    private readonly IGroup<GameEntity> _playerGroup;
    private readonly IGroup<GameEntity> _ballGroup;
    
    private readonly IGroup<GameStateEntity> _reviewGroup;
    private readonly IGroup<GameEntity> _visibleVisualGroup;
    private readonly IGroup<GameEntity> _hiddenVisualGroup;
    
    public OfficialReviewVisualSystem(GameplayConfig config, GameContext context, GameStateContext gameStateContext)
    {
        _config = config;

        _playerGroup =
            context.GetGroup(GameMatcher.AllOf(GameMatcher.Player, GameMatcher.Position, GameMatcher.LocalPlayer));
        
        _ballGroup =
            context.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.FlightState, GameMatcher.InGame));
        
        _reviewGroup =
            gameStateContext.GetGroup(GameStateMatcher.OfficialReview);
        
        _visibleVisualGroup =
            context.GetGroup(GameMatcher.AllOf(GameMatcher.OfficialReviewVisual, GameMatcher.Visible));
        
        _hiddenVisualGroup =
            context.GetGroup(GameMatcher.AllOf(GameMatcher.OfficialReviewVisual).NoneOf(GameMatcher.Visible));
    }
    
    public void Execute()
    {
        // Review Game State 
        if (_reviewGroup.count == 0)
            HideOfficialReview();
        
        // Runs once per review × ball × local player combination. ShowOfficialReview only touches
        // hidden visuals, so the first combination shown wins, and the views keep that ellipse
        // until the review state disappears.
        foreach (var reviewEntity in _reviewGroup)
        {
            foreach (var ballEntity in _ballGroup)
            {
                foreach (var playerEntity in _playerGroup)
                {
                    var ballForwards = GetBallEllipse(ballEntity.flightState);
                    // Points along z from the player toward z = 0; a player at z = -10 gives (0,
                    // 0, 1), and a player at z = 0 gives the zero vector.
                    var forward = new Vector3(0.0f, 0.0f, -playerEntity.position.Position.z).normalized;
                    ShowOfficialReview(ballForwards, forward);
                }
            }
        }
    }

    private OfficialReview.BallEllipse GetBallEllipse(FlightStateComponent flightState)
    {
        var trajectory = flightState.Trajectory();
        var timeToImpactWithFirstBounce = trajectory.TimeTillNthBounce(1);
        var pointOfImpactWithFirstBounce = trajectory.PositionAtTime(timeToImpactWithFirstBounce).To2d();
        var ellipseDirection = trajectory.VelocityAtTime(timeToImpactWithFirstBounce).To2d().normalized;
        // The ellipse scales are fixed and do not depend on the trajectory.
        var scaleX = 0.08f;
        var scaleY = 0.12f;
        
        return new OfficialReview.BallEllipse(ellipseDirection, pointOfImpactWithFirstBounce, scaleX, scaleY);
    }

    private void ShowOfficialReview(OfficialReview.BallEllipse ballEllipse, Vector3 forward)
    {
        // Iterates a snapshot array because setting isVisible moves each entity out of the hidden
        // group during the loop.
        foreach (var visualEntity in _hiddenVisualGroup.GetEntities())
        {
            visualEntity.isVisible = true;
            visualEntity.officialReviewVisual.View.Show(ballEllipse, forward);
        }
    }

    private void HideOfficialReview()
    {
        foreach (var visualEntity in _visibleVisualGroup.GetEntities())
        {
            visualEntity.isVisible = false;
            visualEntity.officialReviewVisual.View.Hide();
        }
    }
}
