/*
 * Attaches the ball's collider to the net cloth while the ball's trajectory is a let, does not
 * cross the net, or the ball is under physics, and detaches it otherwise. The cloth therefore only
 * collides with the ball in those cases.
 */
using Entitas;

public class NetClothEnableSystem : IExecuteSystem
{
    private IGroup<GameEntity> _netGroup;
    private IGroup<GameEntity> _ballGroup;

    public NetClothEnableSystem(GameContext gameContext)
    {
        _netGroup = gameContext.GetGroup(GameMatcher.NetVisual);
        _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.FlightState, GameMatcher.BallVisual));
    }

    public void Execute()
    {
        foreach (var netEntity in _netGroup)
        {
            foreach (var ballEntity in _ballGroup)
            {
                // give some time to for the ball to cross the net
                var letOrCrossNet = ballEntity.flightState.Trajectory().IsLet() ||
                                    !ballEntity.flightState.Trajectory().CrossNet() ||
                                    ballEntity.isPhysics;
                // The length checks mean the collider array is written only when the state
                // changes, not on every tick. With several balls, each ball can overwrite the
                // previous ball's result, so the last ball processed decides.
                if (letOrCrossNet && netEntity.netVisual.Visual.Cloth.sphereColliders.Length == 0)
                {
                    netEntity.netVisual.Visual.Cloth.sphereColliders = new[]
                    {
                        new UnityEngine.ClothSphereColliderPair(ballEntity.ballVisual.Visual.Collider)
                    };
                }
                else if (!letOrCrossNet && netEntity.netVisual.Visual.Cloth.sphereColliders.Length != 0)
                {
                    netEntity.netVisual.Visual.Cloth.sphereColliders = new UnityEngine.ClothSphereColliderPair[0];
                }
            }
        }
    }
}
