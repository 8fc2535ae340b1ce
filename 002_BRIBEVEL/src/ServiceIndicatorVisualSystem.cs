/*
 * Places each service indicator two units above the server's position on the ground plane and
 * shows it, or hides it when no entity has both Server and Position.
 */
using Entitas;
using UnityEngine;

public class ServiceIndicatorVisualSystem : IExecuteSystem
{
    IGroup<GameEntity> _serverGroup;
    IGroup<GameEntity> _serverIndicatorGroup;

    public ServiceIndicatorVisualSystem (GameContext gameContext)
    {
        _serverGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Server,GameMatcher.Position));
        _serverIndicatorGroup = gameContext.GetGroup(GameMatcher.ServiceIndicatorVisual);
    }

    public void Execute ()
    {   
        foreach (GameEntity indicator in _serverIndicatorGroup) 
        {   
            // With several servers the indicator ends at the last one iterated, and its height is
            // fixed at 2 whatever the server's y.
            foreach (GameEntity entity in _serverGroup) 
            {   
                var env = entity.position.Position;
                indicator.serviceIndicatorVisual.Visual.SetActive(true);
                indicator.serviceIndicatorVisual.Visual.transform.position = new Vector3(env.x, 2.0f, env.z);
            }
            if (_serverGroup.count == 0)
                indicator.serviceIndicatorVisual.Visual.SetActive(false);
        }
    }
}
