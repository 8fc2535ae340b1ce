/*
 * Decides whether a new fault, let or point needs an official review. The first bounce of each
 * owned ball in flight is modelled as an ellipse and tested for closeness to the owner's inbounds
 * rectangle. A close call starts a review timer and sets OfficialReview. Otherwise the moment is
 * marked Cleared. Either flag removes the entity from the group, so each moment is judged once,
 * and IntermissionSystem continues from either state.
 */
using Entitas;
using UnityEngine;

public class OfficialReviewSystem : IExecuteSystem {
    private readonly GameplayConfig _gameplayConfig;
    private GameContext _gameContext;
    private GameStateContext _gameStateContext;

    private IGroup<GameEntity> _ballGroup;
    private IGroup<GameStateEntity> _officialReviewMomentGroup;

    public OfficialReviewSystem(GameplayConfig gameplayConfig, GameContext gameContext, GameStateContext gameStateContext) {
        _gameplayConfig = gameplayConfig;
        _gameContext = gameContext;
        _gameStateContext = gameStateContext;

        _officialReviewMomentGroup = gameStateContext.GetGroup(GameStateMatcher
            .AnyOf(GameStateMatcher.Fault, GameStateMatcher.Let, GameStateMatcher.Point)
            .NoneOf(GameStateMatcher.Intermission, GameStateMatcher.OfficialReview, GameStateMatcher.Cleared)
        );

        _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.FlightState, GameMatcher.InGame, GameMatcher.Owner));
    }

    public void Execute() {
        foreach (GameStateEntity officialReviewMoment in _officialReviewMomentGroup.GetEntities()) {
            // When no ball is in flight, the flag stays false and the moment is cleared straight
            // away.
            bool stateIsUnderOfficialReview = false;
            foreach (GameEntity ball in _ballGroup) {
                int ownerTeam = ball.owner.Id;
                // The inbounds areas are looked up with the owner's id as the index key.
                foreach (GameStateEntity inboundsArea in _gameStateContext.GetEntitiesWithInboundsArea(ownerTeam)) {
                    stateIsUnderOfficialReview = OfficialReview.CloseToLine(GetBallEllipse(ball.flightState), inboundsArea.rect.Value, 0.03f);
                }
            }
            if (stateIsUnderOfficialReview) {
                int officialReviewTicks = _gameplayConfig.IntermissionParameters.OfficialReviewTicks;
                // Add requires that no FixedTimer is already on the entity.
                officialReviewMoment.AddFixedTimer(officialReviewTicks);
            }
            officialReviewMoment.isOfficialReview = stateIsUnderOfficialReview;
            officialReviewMoment.isCleared = !stateIsUnderOfficialReview;
        }
    }

    /// <summary>
    /// Builds the ellipse at the first bounce: the position and velocity there are projected to 2D,
    /// and the velocity gives the normalized orientation.
    /// </summary>
    private OfficialReview.BallEllipse GetBallEllipse(FlightStateComponent flightState) {
        NewTennisBallTrajectory ballTrajectory = flightState.Trajectory();

        float firstBounceTime = ballTrajectory.TimeTillNthBounce(1);
        Vector2 firstBouncePosition = ballTrajectory.PositionAtTime(firstBounceTime).To2d();
        Vector2 bouncingDirection = ballTrajectory.VelocityAtTime(firstBounceTime).To2d().normalized;

        const float weakness = 0.08f;
        const float radius = 0.12f;

        return new OfficialReview.BallEllipse(bouncingDirection, firstBouncePosition, weakness, radius);
    }
}
