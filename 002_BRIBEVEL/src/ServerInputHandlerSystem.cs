/*
 * Turns client input messages from the match server into pre input entities and releases them in
 * tick order. CreateInputs, subscribed to the server's input event, passes each message entry to a
 * creator. Each creator builds an entity with the pre component, a Clock set to the simulation
 * tick, an Owner and the Waiting flag. For each player, Execute then clears Waiting on the inputs
 * with the lowest clock tick, which lets InputServerSystem's groups pick them up. Resync requests
 * bypass this queue and are created already approved.
 */
using Entitas;
using System;
using UnityEngine.Networking;
using System.Collections.Generic;

/// <summary>
/// Listen messages that are sent from the client and apply their behaviours.
/// This system updates all messages even current player messages.
/// </summary>
public class ServerInputHandlerSystem : IExecuteSystem
{
    #region Fields

    private IGameplayMatchServer _server;

    private readonly InputContext _inputContext;

    private readonly IGroup<GameEntity> _playerGroup;
    /// <summary>
    /// Read only to log the server tick when an input arrives, so the global clock entity must
    /// exist before the first input message.
    /// </summary>
    private readonly IGroup<GameEntity> _globalTickGroup;

    #endregion
    #region Lifecycle

    public ServerInputHandlerSystem(IGameplayMatchServer server, InputContext inputContext, GameContext gameContext)
    {
        _server = server;
        _inputContext = inputContext;
        _playerGroup = gameContext.GetGroup(GameMatcher.Player);
        _globalTickGroup = gameContext.GetGroup(
            GameMatcher.AllOf(GameMatcher.Clock, GameMatcher.GlobalClock));

        // Both handlers run from the server's callbacks outside Execute; the entities they create
        // are released by a later Execute.
        _server.OnInputsHandler += CreateInputs;
        _server.OnResyncHandler += CreatePlayerStateResync;
    }

    ~ServerInputHandlerSystem()
    {
        _server.OnInputsHandler -= CreateInputs;
        _server.OnResyncHandler -= CreatePlayerStateResync;
    }
    #endregion
    #region IExecuteSystem

    public void Execute()
    {
        foreach (var playerEntity in _playerGroup)
        {
            // Every input entity indexed under this player's id is gathered, whether or not it is
            // still Waiting, so the lowest tick is taken over all of them.
            var list = new List<InputEntity>(
                _inputContext.GetEntitiesWithOwner(playerEntity.player.Id));
            var entities = list.ToArray();

            // Sort inputs by their client tick.
            entities.Sort((entityA, entityB) =>
            {
                var clockA = entityA.clock.Tick;
                var clockB = entityB.clock.Tick;

                if (clockA == clockB)
                    return 0;
                if (clockA < clockB)
                    return -1;

                return 1;
            });

            // Example: sorted ticks 12, 12 and 14 release both tick 12 inputs and leave tick 14
            // waiting for a later Execute. A player with no inputs is skipped.
            if (entities.Length != 0)
            {
                // Release all inputs that share the oldest tick.
                var size = entities.Length;
                for (var i = 0; i < size; i++)
                {
                    // Make sure we retrieve all inputs that are at the same tick.
                    if (entities[i].clock.Tick != entities[0].clock.Tick)
                    {
                        break;
                    }
                    entities[i].isWaiting = false;
                }
            }
        }
    }
    #endregion
    #region Callbacks

    /// <summary>
    /// Entries are handled in the message's enumeration order; a key not named in the switch is
    /// skipped.
    /// </summary>
    private void CreateInputs(InputMessage inputs)
    {
        foreach (var callback in inputs.Inputs)
        {
            switch (callback.Key)
            {
                case InputMessageType.EmojiInput:
                    CreatePreEmojiInput(callback.Value as EmojiInputComponent);
                    break;
                case InputMessageType.ForfeitInput:
                    CreatePreForfeitInput(callback.Value as ForfeitInputComponent);
                    break;
                case InputMessageType.MoveInput:
                    CreatePreMoveInput(callback.Value as MoveInputComponent);
                    break;
                case InputMessageType.StrokeInput:
                    CreatePreStrokeInput(callback.Value as StrokeInputComponent);
                    break;
                case InputMessageType.ThrowInput:
                    CreatePreThrowInput(callback.Value as ThrowInputComponent);
                    break;
                case InputMessageType.ReceiveBallInput:
                    CreatePreReceiveBallInput(callback.Value as ReceiveBallInputComponent);
                    break;
                case InputMessageType.TimeToOpponentStrikeInput:
                    CreatePreTimeToStrikeInput(callback.Value as TimeToOpponentStrikeInputComponent);
                    break;
            }
        }
    }

    private void CreatePreEmojiInput(EmojiInputComponent component)
    {
        var inputEntity = _inputContext.CreateEntity();
        inputEntity.AddPreEmojiInput(component.SimulationTick, component.OwnerId, component.EmojiId);
        // The Clock copies the client's simulation tick, so Execute orders and releases inputs by
        // client tick rather than by arrival. Owner is the key Execute uses to find the inputs per
        // player.
        inputEntity.AddClock(component.SimulationTick);
        inputEntity.AddOwner(component.OwnerId);
        // Waiting keeps the entity out of InputServerSystem's groups until Execute releases it.
        inputEntity.isWaiting = true;

        Logger.Log($"Create emoji input for player {component.OwnerId} at sim tick {component.SimulationTick}, "+
                   $"on server tick {_globalTickGroup.GetSingleEntity().clock.Tick}");
    }
    
    private void CreatePreForfeitInput(ForfeitInputComponent component)
    {
        var inputEntity = _inputContext.CreateEntity();
        inputEntity.AddPreForfeitInput(component.SimulationTick, component.OwnerId);
        inputEntity.AddClock(component.SimulationTick);
        inputEntity.AddOwner(component.OwnerId);
        inputEntity.isWaiting = true;

        Logger.Log($"Create forfeit input for player {component.OwnerId} at sim tick {component.SimulationTick}, "+
                   $"on server tick {_globalTickGroup.GetSingleEntity().clock.Tick}");
    }

    private void CreatePreStrokeInput(StrokeInputComponent component)
    {
        // Dismiss pre stroke input if an existing input wasn't approved yet.
        var inputsCount = _inputContext.GetEntitiesWithPreStrokeInput(component.OwnerId).Count;
        // At most one pre stroke entity per owner is kept. Any entity with a pre stroke component
        // for this owner, whatever its Approved flag, causes the new one to be dropped with only a
        // log line.
        if (inputsCount == 0)
        {
            var inputEntity = _inputContext.CreateEntity();
            inputEntity.AddPreStrokeInput(component.SimulationTick, component.OwnerId,
                component.InitialVelocity, component.TargetPosition,
                component.SwipeNormalizedSpeed, component.SwipeDirection, component.SwipeLength);
            inputEntity.AddClock(component.SimulationTick);
            inputEntity.AddOwner(component.OwnerId);
            inputEntity.isWaiting = true;
        
            Logger.Log($"Create pre stroke input for player {component.OwnerId} at sim tick {component.SimulationTick}, "+
                       $"on server tick {_globalTickGroup.GetSingleEntity().clock.Tick}");
        }
        else
        {
            Logger.Log($"Ignore duplicated pre stroke input for player {component.OwnerId} at sim tick {component.SimulationTick}");
        }
    }

    private void CreatePreMoveInput(MoveInputComponent component)
    {
        var inputEntity = _inputContext.CreateEntity();
        // The rally number travels with the move so that InputServerSystem can reject moves made
        // for another rally.
        inputEntity.AddPreMoveInput(component.SimulationTick, component.OwnerId, component.Position, component.Rally);
        inputEntity.AddClock(component.SimulationTick);
        inputEntity.AddOwner(component.OwnerId);
        inputEntity.isWaiting = true;
        
        Logger.Log($"Create pre movement input for player {component.OwnerId} at sim tick {component.SimulationTick}, "+
                   $"on server tick {_globalTickGroup.GetSingleEntity().clock.Tick}");
    }

    private void CreatePreThrowInput(ThrowInputComponent component)
    {
        var inputEntity = _inputContext.CreateEntity();
        inputEntity.AddPreThrowInput(component.SimulationTick, component.OwnerId);
        inputEntity.AddClock(component.SimulationTick);
        inputEntity.AddOwner(component.OwnerId);
        inputEntity.isWaiting = true;
    }

    private void CreatePreReceiveBallInput(ReceiveBallInputComponent component)
    {
        var inputEntity = _inputContext.CreateEntity();
        inputEntity.AddPreReceiveBallInput(component.SimulationTick, component.OwnerId);
        inputEntity.AddClock(component.SimulationTick);
        inputEntity.AddOwner(component.OwnerId);
        inputEntity.isWaiting = true;
        
        Logger.Log($"Create pre receive ball input for player {component.OwnerId} at sim tick {component.SimulationTick}, "+
                   $"on server tick {_globalTickGroup.GetSingleEntity().clock.Tick}");
    }

    private void CreatePreTimeToStrikeInput(TimeToOpponentStrikeInputComponent component)
    {
        var inputEntity = _inputContext.CreateEntity();
        // The Value is stored as received; InputServerSystem decides later whether the input is
        // approved.
        inputEntity.AddPreTimeToOpponentStrikeInput(component.SimulationTick, component.OwnerId, component.Value);
        inputEntity.AddClock(component.SimulationTick);
        inputEntity.AddOwner(component.OwnerId);
        inputEntity.isWaiting = true;
        
        Logger.Log($"Create pre time to opponent strike ball for player {component.OwnerId} at sim tick {component.SimulationTick}, "+
                   $"on server tick {_globalTickGroup.GetSingleEntity().clock.Tick}");
    }

    private void CreatePlayerStateResync(short playerId)
    {
        Logger.Log($"Add pre resync input for player {playerId}");

        // The entity gets no Clock, Owner or Waiting, so Execute never sorts or holds it; Approved
        // is set here at once.
        var entity = _inputContext.CreateEntity();
        entity.AddPreResyncInput(playerId);
        entity.isApproved = true;
    }
    #endregion
}
