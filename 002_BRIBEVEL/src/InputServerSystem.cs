/*
 * Decides on the server whether each released client input may be applied. Every frame it walks
 * seven groups of pre inputs, one per input kind, that no longer carry Waiting. Each input either
 * gets the Approved flag, or stays unapproved while a new approved pre identity input is created
 * with the same simulation tick and owner. The checks read the player entity found by owner id,
 * the single ball, strokable flight timeouts and the single rally counter. Inputs reach these
 * groups only after ServerInputHandlerSystem clears their Waiting flag.
 */
using Entitas;
using UnityEngine;

/// <summary>
/// Contains all input related systems, to be ran on the server side.
/// </summary>
public class InputServerSystem : IExecuteSystem
{
    /// <summary>
    /// Used to create the replacement identity inputs and, in the move check, to look up pending
    /// pre stroke inputs by owner.
    /// </summary>
    private readonly InputContext _inputContext;
    /// <summary>
    /// Used to resolve an input's owner id to the player entity, which is expected to be unique.
    /// </summary>
    private readonly GameContext _gameContext;

    /// <summary>
    /// Entitas keeps each group current, so an input enters the matching loop as soon as it holds
    /// the pre component without Waiting.
    /// </summary>
    private readonly IGroup<InputEntity> _emojiInputGroup;
    private readonly IGroup<InputEntity> _forfeitInputGroup;
    private readonly IGroup<InputEntity> _strokeInputGroup;
    private readonly IGroup<InputEntity> _moveInputGroup;
    private readonly IGroup<InputEntity> _throwInputGroup;
    private readonly IGroup<InputEntity> _receiveBallInputGroup;
    private readonly IGroup<InputEntity> _timeToOpponentInputGroup;

    /// <summary>
    /// Expected to hold exactly one ball, which the receive ball and time to opponent checks read
    /// through GetSingleEntity.
    /// </summary>
    private readonly IGroup<GameEntity> _ballGroup;
    /// <summary>
    /// Only the count is read: it is above zero while some timeout carries both FlightTimeout and
    /// Strokable, and that is the stroke condition.
    /// </summary>
    private readonly IGroup<TimeoutEntity> _flightGroup;

    /// <summary>
    /// Expected to hold one entity, whose Rally is the current rally that a move input must name.
    /// </summary>
    private readonly IGroup<GameStateEntity> _rallyCounterGroup;
    
    #region Lifecylce

    /// <summary>
    /// Groups are built once here and updated by Entitas, so Execute only iterates them.
    /// </summary>
    public InputServerSystem(InputContext inputContext, GameContext gameContext,
        TimeoutContext timeoutContext, GameStateContext gameStateContext)
    {
        _inputContext = inputContext;
        _gameContext = gameContext;

        // Groups below match pre inputs without the waiting component,
        // because it is that component that discriminates inputs
        // still waiting on the host from ones that actually need approval.
        _emojiInputGroup = inputContext.GetGroup(InputMatcher
            .AllOf(InputMatcher.PreEmojiInput).NoneOf(InputMatcher.Waiting));
        _forfeitInputGroup = inputContext.GetGroup(InputMatcher
            .AllOf(InputMatcher.PreForfeitInput).NoneOf(InputMatcher.Waiting));
        _strokeInputGroup = inputContext.GetGroup(InputMatcher
            .AllOf(InputMatcher.PreStrokeInput).NoneOf(InputMatcher.Waiting));
        _moveInputGroup = inputContext.GetGroup(InputMatcher
            .AllOf(InputMatcher.PreMoveInput).NoneOf(InputMatcher.Waiting));
        _throwInputGroup = inputContext.GetGroup(InputMatcher
            .AllOf(InputMatcher.PreThrowInput).NoneOf(InputMatcher.Waiting));
        _receiveBallInputGroup = inputContext.GetGroup(InputMatcher
            .AllOf(InputMatcher.PreReceiveBallInput).NoneOf(InputMatcher.Waiting));
        _timeToOpponentInputGroup = inputContext.GetGroup(InputMatcher
            .AllOf(InputMatcher.PreTimeToOpponentStrikeInput).NoneOf(InputMatcher.Waiting));

        _ballGroup = gameContext.GetGroup(GameMatcher.Ball);
        _flightGroup = timeoutContext.GetGroup(TimeoutMatcher.AllOf(
            TimeoutMatcher.FlightTimeout, TimeoutMatcher.Strokable));
        _rallyCounterGroup = gameStateContext.GetGroup(GameStateMatcher.RallyCounter);
    }

    #endregion
    #region IExecuteSystem

    public void Execute()
    {
        // Emoji and forfeit inputs have no game-state condition: each released one is approved.
        foreach (var preEmojiEntity in _emojiInputGroup)
        {
            var component = preEmojiEntity.preEmojiInput;
            _gameContext.GetEntitiesWithPlayer(component.OwnerId).SingleEntity();

            Logger.Log($"Add pre emoji input for player {component.OwnerId} at sim tick {component.SimulationTick}");

            // currently it is always approved by default.
            preEmojiEntity.isApproved = true;
        }

        foreach (var preForfeitInputEntity in _forfeitInputGroup)
        {
            var component = preForfeitInputEntity.preForfeitInput;
            _gameContext.GetEntitiesWithPlayer(component.OwnerId).SingleEntity();

            Logger.Log($"Add pre forfeit input for player {component.OwnerId} at sim tick {component.SimulationTick}");

            // currently it is always approved by default.
            preForfeitInputEntity.isApproved = true;
        }

        // Example: a receiver sends a stroke while one strokable flight timeout exists, so the
        // count is 1 and the input is approved. The same stroke sent after that timeout is gone
        // sees a count of 0 and is replaced by an identity input.
        foreach (var preStrokeInputEntity in _strokeInputGroup)
        {
            var component = preStrokeInputEntity.preStrokeInput;
            var player = _gameContext.GetEntitiesWithPlayer(component.OwnerId).SingleEntity();

            // Approve pre stroke input if player is in a reception or service state
            // while the ball is strokable in flight,
            // else, reject it and add a pre identity input.
            if ((player.isReceiver || player.isServing) && _flightGroup.count > 0)
            {
                Logger.Log($"Add pre stroke input for player {component.OwnerId} at sim tick {component.SimulationTick}");
                preStrokeInputEntity.isApproved = true;
            }
            else
            {
                Logger.Log($"Reject stroke input for player {component.OwnerId} at tick {component.SimulationTick}");
                Logger.Log($"And add pre identity input for player {component.OwnerId} at sim tick {component.SimulationTick}");
                // The rejected pre stroke entity keeps its component but never gets Approved. The
                // identity entity reuses its simulation tick and owner, so an approved input still
                // exists for that owner at that tick.
                var identityServerEntity = _inputContext.CreateEntity();
                identityServerEntity.AddPreIdentityInput(
                    component.SimulationTick, component.OwnerId);
                identityServerEntity.isApproved = true;
            }
        }

        // A move needs two things: the player may move, and the input's Rally matches the current
        // counter.
        foreach (var preMoveInputEntity in _moveInputGroup)
        {
            var component = preMoveInputEntity.preMoveInput;
            var player = _gameContext.GetEntitiesWithPlayer(component.OwnerId).SingleEntity();

            // Should fail if the rally is not equal to the latest
            var rallyIsGood = component.Rally == _rallyCounterGroup.GetSingleEntity().rallyCounter.Rally;

            // Reject pre move input if player movement is locked and he is not stroking,
            // and add a pre identity input instead.
            var playerIsLocked = !player.isLockedMovement
                                 || _inputContext.GetEntitiesWithPreStrokeInput(component.OwnerId).Count > 0
                                 || player.hasStroking;
            // playerIsLocked holds when movement is not locked, or a pre stroke entity for the
            // same owner still exists, or the player has Stroking. Example: with the counter at
            // rally 3, a move sent for rally 2 is rejected even for a free player.
            if (playerIsLocked && rallyIsGood)
            {
                Logger.Log($"Add pre move input for player {component.OwnerId} at sim tick {component.SimulationTick} for rally: {component.Rally} going to pos: {component.Position}");
                preMoveInputEntity.isApproved = true;
            }
            else
            {
                Logger.Log($"Reject move input for player {component.OwnerId} at tick {component.SimulationTick} for rally: {component.Rally}");
                Logger.Log($"And add pre identity input for player {component.OwnerId} at sim tick {component.SimulationTick} for rally: {component.Rally}");
                // Same replacement as for strokes: the identity input takes the rejected move's
                // tick and owner and is approved at once.
                var identityServerEntity = _inputContext.CreateEntity();
                identityServerEntity.AddPreIdentityInput(
                    component.SimulationTick, component.OwnerId);
                identityServerEntity.isApproved = true;
            }
        }

        // Example: the player holding Server, not yet Serving and not a Stroker, has the throw
        // approved. A second throw sent once Serving is set is replaced by an identity input.
        foreach (var preThrowInputEntity in _throwInputGroup)
        {
            var component = preThrowInputEntity.preThrowInput;
            var player = _gameContext.GetEntitiesWithPlayer(component.OwnerId).SingleEntity();

            // Approve pre throw input if player is the server and is not yet serving nor stroking,
            // else, reject it and add a pre identity input.
            if (player.hasServer && !player.isServing && !player.isStroker)
            {
                Logger.Log($"Add pre throw input for player {component.OwnerId} at sim tick {component.SimulationTick}");
                preThrowInputEntity.isApproved = true;
            }
            else
            {
                Logger.Log($"Reject throw input for player {component.OwnerId} at tick {component.SimulationTick}");
                Logger.Log($"And add pre identity input for player {component.OwnerId} at sim tick {component.SimulationTick}");
                var identityServerEntity = _inputContext.CreateEntity();
                identityServerEntity.AddPreIdentityInput(
                    component.SimulationTick, component.OwnerId);
                identityServerEntity.isApproved = true;
            }
        }

        foreach (var preReceiveBallInputEntity in _receiveBallInputGroup)
        {
            var component = preReceiveBallInputEntity.preReceiveBallInput;
            var player = _gameContext.GetEntitiesWithPlayer(component.OwnerId).SingleEntity();

            // Any one of three conditions rejects: locked movement, a ball without InGame, or a
            // ball owned by the sender. Because of short-circuiting, the ball's owner is read only
            // when the ball is InGame, so the owner component is needed only then.
            var reject = player.isLockedMovement
                         || !_ballGroup.GetSingleEntity().isInGame
                         || _ballGroup.GetSingleEntity().owner.Id == component.OwnerId;
            if (reject) // Reject input according to previous condition and add a pre identity input.
            {
                Logger.Log($"Reject receive ball input for player {component.OwnerId} at tick {component.SimulationTick}");
                Logger.Log($"And add pre identity input for player {component.OwnerId} at sim tick {component.SimulationTick}");
                var identityServerEntity = _inputContext.CreateEntity();
                identityServerEntity.AddPreIdentityInput(
                    component.SimulationTick, component.OwnerId);
                identityServerEntity.isApproved = true;
            }
            else
            {
                Logger.Log($"Add pre receive ball input for player {component.OwnerId} at sim tick {component.SimulationTick}");
                preReceiveBallInputEntity.isApproved = true;
            }
        }

        // Only one case is rejected: a sender without Server while the ball is out of game. Every
        // value sent while the ball is InGame is approved, whoever sends it.
        foreach (var preTimeToOpponentStrikeInputEntity in _timeToOpponentInputGroup)
        {
            var component = preTimeToOpponentStrikeInputEntity.preTimeToOpponentStrikeInput;
            var player = _gameContext.GetEntitiesWithPlayer(component.OwnerId).SingleEntity();

            // Reject pre time to opponent input if the ball is not in game and player is not a server,
            // and add a pre identity input instead.
            if (_ballGroup.GetSingleEntity().isInGame || player.hasServer)
            {
                Logger.Log($"Add pre time to opponent stroke input for player {component.OwnerId} at sim tick {component.SimulationTick}");
                preTimeToOpponentStrikeInputEntity.isApproved = true;
            }
            else
            {
                Logger.Log($"Reject time to opponent stroke input for player {component.OwnerId} at tick {component.SimulationTick}");
                Logger.Log($"And add pre identity input for player {component.OwnerId} at sim tick {component.SimulationTick}");
                // The replacement identity input keeps the rejected input's tick and owner, as in
                // the other rejection branches.
                var identityServerEntity = _inputContext.CreateEntity();
                identityServerEntity.AddPreIdentityInput(
                    component.SimulationTick, component.OwnerId);
                identityServerEntity.isApproved = true;
            }
        }
    }

    #endregion
}
