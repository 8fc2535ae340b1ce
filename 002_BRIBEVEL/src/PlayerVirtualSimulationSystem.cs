/*
 * Builds resync snapshots on the server by fast-forwarding a copy of each player. Each approved
 * pre-resync input is paired with each player. For every pair, a fresh virtual context set is made
 * with the live time-scale factor, and a new server simulation feature is built over it. A copy of
 * the player is run for as many ticks as the global clock is ahead of the player's last received
 * input server tick. The result is turned into a player remote state, stored in the remote-state
 * context and tagged for the input's owner. Afterwards the virtual systems' reactive collectors
 * are cleared and the virtual contexts reset.
 */
using System;
using Entitas;
using UnityEngine;

public class PlayerVirtualSimulationSystem : IExecuteSystem {
    private readonly GameplayConfig _config;
    private readonly GameContext _gameContext;
    private readonly RemoteStateContext _remoteContext;
    private readonly IGroup<InputEntity> _approvedPreResyncGroup;
    private readonly IGroup<GameEntity> _globalClockGroup;
    private readonly IGroup<GameEntity> _playerGroup;

    public PlayerVirtualSimulationSystem(GameplayConfig config, GameContext gameContext, InputContext inputContext,
        RemoteStateContext remoteContext) {
        _config = config;
        _gameContext = gameContext;
        _remoteContext = remoteContext;
        _approvedPreResyncGroup =
            inputContext.GetGroup(InputMatcher.AllOf(InputMatcher.Approved, InputMatcher.PreResyncInput));
        _globalClockGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Clock, GameMatcher.GlobalClock));
        _playerGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Player, GameMatcher.Clock));
    }

    public void Execute() {
        foreach (var inputEntity in _approvedPreResyncGroup) {
            foreach (var playerEntity in _playerGroup) {
                // For example, a global tick of 120 with a received server tick of 115 simulates 5
                // ticks. A zero or negative difference runs no ticks and returns a plain copy.
                var simulationTicks =
                    _globalClockGroup.GetSingleEntity().clock.Tick - playerEntity.receivedInputServerTimestamp.ServerTick;
                // Passing the live time-scale factor gives the virtual run the same step length as
                // the real game.
                Contexts virtualContext = new TennisContexts(_gameContext.timeScale.Factor);
                var virtualSimulationSystems = new ServerPlayerSimulationSystems(_config, virtualContext);
                var simulatedResult = RunSimulation(simulationTicks, playerEntity,
                    virtualSimulationSystems,
                    virtualContext);
                // The remote state is built from the sandbox entity, not the live player.
                var remoteStateComponent = RemoteStateUtil.CreatePlayerRemoteState(_gameContext, simulatedResult);
                CreatePlayerRemoteState(remoteStateComponent)
                    .AddResyncRecipient(inputEntity.preResyncInput.OwnerId);
                Logger.Log($"Virtual Player {simulatedResult.player.Id} tick after: {simulatedResult.clock.Tick}");
                // Clearing and resetting after each pair keeps sandbox entities and collected
                // changes from carrying into the next pair.
                virtualSimulationSystems.ClearReactiveSystems();
                virtualContext.Reset();
            }
        }
    }

    /// <summary>
    /// Copies the player's components onto a new entity in the virtual game context. That sandbox
    /// is then advanced by running the given systems once per tick.
    /// </summary>
    private GameEntity RunSimulation(int simulationTicks, GameEntity playerEntity,
        ServerPlayerSimulationSystems systems, Contexts contexts) {
        var sandbox = contexts.game.CreateEntity();
        playerEntity.CopyTo(sandbox);
        // Flagged clockable so the groups in the virtual systems that require Clockable pick up
        // the sandbox.
        sandbox.isClockable = true;
        Logger.Log($"Player {playerEntity.player.Id} tick before: {playerEntity.clock.Tick}");
        for (int i = 0; i < simulationTicks; ++i) {
            // Cleanup comes before Execute in each tick, so the last tick's Execute output is
            // returned without a cleanup pass after it.
            systems.Cleanup();
            systems.Execute();
        }
        // Logs the tick of the original player entity. The sandbox's tick is logged by the caller.
        Logger.Log($"Player {playerEntity.player.Id} tick after: {playerEntity.clock.Tick}");
        return sandbox;
    }

    /// <summary>
    /// Creates a new remote-state entity holding the snapshot. Arguments go by position and many
    /// share a type, so their order must match the AddPlayerRemoteState parameter list exactly. The
    /// entity is returned so the caller can attach the resync recipient.
    /// </summary>
    private RemoteStateEntity CreatePlayerRemoteState(PlayerRemoteStateComponent remoteState) {
        var storage = _remoteContext.CreateEntity();
        storage.AddPlayerRemoteState(
            remoteState.Id,
            remoteState.LastInputPosition,
            remoteState.SimulationTick,
            remoteState.Team,
            remoteState.Moving,
            remoteState.ParametricInitialPosition,
            remoteState.ParametricTime,
            //movement
            remoteState.MovementTargetPosition,
            remoteState.MovementSpeed,
            //movement window
            remoteState.Position,
            remoteState.Speed,
            //ball reception
            remoteState.BallReception,
            //receive
            remoteState.ReceivePosition,
            //let
            remoteState.LetReception,
            remoteState.LetReceptionTimeLeft,
            remoteState.LetReceptionPosition,
            remoteState.TimeSurplus,
            //response
            remoteState.WaitingResponseTime,
            remoteState.InitialResponseTime,
            remoteState.ResponseTimeLeft,
            //recover 
            remoteState.WaitingRecoverTime,
            remoteState.InitialRecoverTime,
            remoteState.RecoverTimeLeft,
            //walk 
            remoteState.Jogging,
            //movement handicap
            remoteState.MovementHandicap,
            remoteState.MovementHandicapValue,
            //stamina
            remoteState.Stamina,
            remoteState.StaminaMaxValue,
            remoteState.StaminaCurrentValue,
            remoteState.StaminaRallyValue,
            remoteState.LockedMovement,
            //stroke state
            remoteState.Stroker,
            remoteState.Receiver,
            remoteState.Serving,
            remoteState.Server,
            remoteState.ServeCount,
            remoteState.Score,
            remoteState.Stroking,
            remoteState.StrokeStartTick,
            remoteState.StrokeType,
            remoteState.StrokeInitialVelocity,
            remoteState.Stroked,
            remoteState.TimeToOpponentStrike,
            remoteState.TimeToOpponentStrikeValue,
            remoteState.IsFastAutomaticWalker,
            remoteState.HandicappedReach,
            remoteState.PowerDump,
            //stroke contact state
            remoteState.StrokeContact,
            remoteState.TicksFromInitialPosition,
            remoteState.StrokeTick,
            remoteState.StrokePoint,
            remoteState.ScoreVariables,
            remoteState.ShowEmoji,
            remoteState.EmojiId
        );
        return storage;
    }
}
