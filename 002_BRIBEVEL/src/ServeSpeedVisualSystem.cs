/*
 * While an entity with Stroked, Stroker and Stroking exists alongside a serving ball that has a
 * flight state and owner, passes the ball's initial speed to the gameplay view each frame. It also
 * passes whether the stroker is the local player.
 */
using UnityEngine;
using Entitas;


public class ServeSpeedVisualSystem : IExecuteSystem
{
    IGroup<GameEntity> _serverGroup;
    IGroup<GameEntity> _ballGroup;
    IGroup<GameEntity> _gameplayViewControllerGroup;

    public ServeSpeedVisualSystem (GameContext gameContext)
    {
        _gameplayViewControllerGroup = gameContext.GetGroup(GameMatcher.GameplayViewController);
        _serverGroup = gameContext.GetGroup(GameMatcher.AllOf (GameMatcher.Stroked, GameMatcher.Stroker, GameMatcher.Stroking));
        _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.Serving, GameMatcher.FlightState, GameMatcher.Owner));
    }

    public void Execute ()
    {
        foreach (GameEntity stroker in _serverGroup)
        {
            foreach (GameEntity ball in _ballGroup)
            {
                // The magnitude turns the ball's initial velocity vector into a scalar speed; with
                // several strokers or balls, the view receives one call per pair and keeps the
                // last.
                _gameplayViewControllerGroup.GetSingleEntity().gameplayViewController.
                    View.SetServeSpeed(ball.flightState.InitialVelocity.magnitude, stroker.isLocalPlayer);
            }
        }
    }
}
