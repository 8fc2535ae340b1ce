/*
 * Turns ball trails on when the ball's owner is stroking, sets their strength, and turns them off
 * again. In the first pass, in-game balls without a trail are matched to stroking entities by
 * owner and player Id. A match clears the old trails, picks a trail force from the shot speed and
 * flags the trail visible. Balls out of play are reset to no force and no trail. While any entity
 * is stroking, trails on balls not owned by that entity are hidden. Both trail-on and trail-off
 * are driven by the BallTrailVisible flag, which moves balls between the in-game groups.
 */
using Entitas;

public class BallVisualTrailSystem : IExecuteSystem
{
    private GameContext _gameContext;
    private IGroup<GameEntity> _collisionGroup;
    private IGroup<GameEntity> _strokingGroup;
    private IGroup<GameEntity> _strokerNotStrokingGroup;
    private IGroup<GameEntity> _ballOutOfGame;
    private IGroup<GameEntity> _ballInGame;
    private IGroup<GameEntity> _ballInGameWithTrail;

    public BallVisualTrailSystem(GameContext gameContext)
    {
        _gameContext = gameContext;
        _collisionGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.StrokeCollision));
        _strokingGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Stroking));
        _strokerNotStrokingGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Stroker).NoneOf(GameMatcher.Stroking));
        _ballOutOfGame = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.BallVisual).NoneOf(GameMatcher.InGame));
        _ballInGame = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.BallVisual, GameMatcher.InGame).NoneOf(GameMatcher.BallTrailVisible));
        _ballInGameWithTrail = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.BallVisual, GameMatcher.InGame, GameMatcher.BallTrailVisible));
    }

    public void Execute()
    {
        // Snapshot because setting isBallTrailVisible moves the ball out of this group during the
        // loop.
        foreach (var inGameNotVisible in _ballInGame.GetEntities())
        {
            foreach (var strokingEntity in _strokingGroup)
            {
                // Resolves the ball through the ball Id index rather than using the group entity
                // directly.
                var ball = _gameContext.GetEntitiesWithBall(inGameNotVisible.ball.Id).SingleEntity();
                if (ball.hasBallVisual && inGameNotVisible.owner.Id == strokingEntity.player.Id)
                {
                    var trailForce = MapTrailForce(ball.flightState, strokingEntity.gameplayAttributes);
                    ball.ballVisual.Visual.ClearTrails();
                    ball.ballVisual.TrailForce = trailForce;
                    inGameNotVisible.isBallTrailVisible = true;
                }
            }
        }

        foreach (var ball in _ballOutOfGame)
        {
            ball.ballVisual.TrailForce = BallTrailForce.None;
            ball.isBallTrailVisible = false;
        }

        // Hides the trail of each trailed ball whose owner is not this stroking entity, so a new
        // stroke from the other side clears the previous shot's trail.
        foreach (var strokingEntity in _strokingGroup)
        {
            foreach (var e in _ballInGameWithTrail.GetEntities())
            {
                if (strokingEntity.player.Id != e.owner.Id)
                {
                    e.isBallTrailVisible = false;
                }
            }
        }
    }

    private BallTrailForce MapTrailForce(FlightStateComponent flightState, GameplayAttributesComponent attributes)
    {
        BallTrailForce trailForce;
        // Ratio of launch speed to the character's maximum; thresholds are strict, so 27 against a
        // maximum of 30 gives exactly 0.9 and maps to Medium, not Strong.
        var swipeSpeedRatio = flightState.InitialVelocity.magnitude / attributes.CharacterAttributes.MaxShotSpeed;
        if (swipeSpeedRatio > 0.98f)
        {
            trailForce = BallTrailForce.Special;
        }else if (swipeSpeedRatio > 0.9f)
        {
            trailForce = BallTrailForce.Strong;
        } else if (swipeSpeedRatio > 0.6f)
        {
            trailForce = BallTrailForce.Medium;
        }
        else
        {
            trailForce = BallTrailForce.Weak;
        }
        return trailForce;
    }
}
