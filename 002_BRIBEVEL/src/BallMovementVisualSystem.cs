/*
 * Each frame, this places the visual of every ball that has Ball, WarpedParametricTime and
 * BallVisual but no Physics component. A ball with a flight state and an owner is placed on its
 * trajectory at the warped time. The visual is shown only while a flight state exists and the ball
 * is not marked invisible.
 */
using Entitas;
using UnityEngine;

public class BallMovementVisualSystem : IExecuteSystem
{
    private readonly IGroup<GameEntity> _ballGroup;

    public BallMovementVisualSystem(GameContext gameContext)
    {
        _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(
            GameMatcher.Ball,
            GameMatcher.WarpedParametricTime,
            GameMatcher.BallVisual)
            .NoneOf(GameMatcher.Physics));
    }

    public void Execute()
    {
        foreach (var e in _ballGroup)
        {
            var ballVisual = e.ballVisual;

            if (e.hasFlightState && e.hasOwner)
            {
                ballVisual.Position = e.flightState.Trajectory()
                    .PositionAtTime(e.warpedParametricTime.ParametricTime);

                // Out of play, a ball that would dip below its own radius is lifted back to that
                // height. For example, with VisualRadius 0.1 and y 0.04 it moves up 0.06. A ball
                // in play keeps the raw trajectory position.
                if (!e.isInGame && ballVisual.Position.y < ballVisual.Visual.VisualRadius)
                {
                    ballVisual.Position +=
                        Vector3.up * (ballVisual.Visual.VisualRadius - ballVisual.Position.y);
                }
            }

            ballVisual.Visual.gameObject.SetActive(e.hasFlightState && !e.isInvisible);
        }
    }
}
