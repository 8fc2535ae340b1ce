/*
 * Applies cheat requests from the match server to player entities. The constructor subscribes
 * three callbacks to server events, and each callback marks or rewrites every game entity indexed
 * under the given player id. Execute is empty, so all work happens when the server raises its
 * events, and the finalizer removes the subscriptions.
 */
using Entitas;
using System;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// Listen cheating message that are sent from the client and apply them.
/// </summary>
public class ServerCheatsHandlerSystem : IExecuteSystem
{
    #region Fields

    private GameContext _gameContext;

    private IGameplayMatchServer _server;
    private PhysicsAggregator _physicsAggregator;
    private GameplayAttributesFactory _attributesFactory;

    #endregion
    #region Lifecycle

    public ServerCheatsHandlerSystem(GameContext gameContext, IGameplayMatchServer server, PhysicsAggregator physicsAggregator, GameplayAttributesFactory attributesFactory)
    {
        _gameContext = gameContext;
        
        _server = server;
        _physicsAggregator = physicsAggregator;
        _attributesFactory = attributesFactory;
        _server.OnCheatHandicapReachHandler += OnHandicapReach;
        _server.OnCheatPowerDumpHandler += OnPowerDump;
        _server.OnCheatRawPlayerDeckHandler += OnRawPlayerDeck;
    }

    ~ServerCheatsHandlerSystem()
    {
        _server.OnCheatHandicapReachHandler -= OnHandicapReach;
        _server.OnCheatPowerDumpHandler -= OnPowerDump;
        _server.OnCheatRawPlayerDeckHandler -= OnRawPlayerDeck;
    }

    #endregion
    #region IExecuteSystem

    public void Execute()
    {
    }

    #endregion
    #region Callbacks

    /// <summary>
    /// The flag is set on each entity indexed under this player id; an id with no matching entity
    /// changes nothing.
    /// </summary>
    private void OnHandicapReach(short id)
    {
        foreach (var entity in _gameContext.GetEntitiesWithPlayer(id))
        {
            entity.isHandicappedReach = true;
        }
    }

    private void OnPowerDump(short id)
    {
        foreach (var entity in _gameContext.GetEntitiesWithPlayer(id))
        {
            entity.isPowerDump = true;
        }
    }

    private void OnRawPlayerDeck(short id, IEnumerable<ServerItem> equippedItems)
    {
        foreach (var entity in _gameContext.GetEntitiesWithPlayer(id))
        {
            // Attributes are rebuilt from the item list, first through the physics aggregator and
            // then the attributes factory. The result replaces any GameplayAttributes the entity
            // already has, and the list is converted again for each matching entity.
            entity.ReplaceGameplayAttributes(_attributesFactory.Convert(
                _physicsAggregator.AggregateItems(equippedItems.ToList())));
        }
    }
    #endregion
}
