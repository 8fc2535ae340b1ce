/*
 * Predicts where the ball will be for a player who needs resyncing by replaying ball ticks in a
 * throwaway copy of the game. Two inputs trigger it: owned pre-stroke, pre-throw or receive-ball
 * inputs that are neither Waiting nor Approved, and approved PreResync inputs. For each matching
 * player it makes fresh TennisContexts and a ServerBallSimulationSystems feature bound to them. It
 * copies the rules and the live ball into them and steps the copy forward. The result is published
 * as a BallRemoteState entity addressed to that player. The reactive systems are cleared and the
 * contexts reset before the next input is handled.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

public class BallVirtualSimulationSystem : IExecuteSystem
{
    private readonly GameplayParameters _gameplayParameters;

    readonly GameContext _gameContext;
    readonly RemoteStateContext _remoteContext;
    readonly Entitas.IGroup<InputEntity> _rejectedBalChangeInputGroup;
    readonly Entitas.IGroup<InputEntity> _approvedPreResyncGroup;
    readonly Entitas.IGroup<GameEntity> _globalClockGroup;
    readonly Entitas.IGroup<GameEntity> _ballGroup;
    readonly Entitas.IGroup<GameStateEntity> _gameStateGroup;

    public BallVirtualSimulationSystem(GameContext gameContext, GameStateContext gameStateContext, InputContext inputContext, RemoteStateContext remoteContext, GameplayParameters gameplayParameters)
    {
        _gameContext = gameContext;
        _remoteContext = remoteContext;
        _gameplayParameters = gameplayParameters;
        _rejectedBalChangeInputGroup =
            inputContext.GetGroup(InputMatcher.AllOf(InputMatcher.Owner).AnyOf(
                InputMatcher.PreStrokeInput,
                InputMatcher.PreThrowInput,
                InputMatcher.ReceiveBallInput).NoneOf(InputMatcher.Waiting, InputMatcher.Approved));
        _approvedPreResyncGroup =
            inputContext.GetGroup(InputMatcher.AllOf(InputMatcher.Approved, InputMatcher.PreResyncInput));
        _globalClockGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Clock, GameMatcher.GlobalClock));
        _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.Clock));
        _gameStateGroup = gameStateContext.GetGroup(GameStateMatcher.Rules);
    }

    public void Execute()
    {
        foreach (var inputEntity in _rejectedBalChangeInputGroup)
        {
            foreach (var playerEntity in _gameContext.GetEntitiesWithPlayer(inputEntity.owner.Id))
            {
                // The replay length is the input's tick minus the player's clock tick: for
                // example, 120 - 112 gives 8 ticks. Zero or a negative value replays nothing.
                var ticksAfterLastState = inputEntity.clock.Tick - playerEntity.clock.Tick;

                // Each input gets its own contexts with the same time-scale factor, so one replay
                // cannot leak into the next or into the live game.
                var contexts = new TennisContexts(_gameContext.timeScale.Factor);
                var childSystems = new ServerBallSimulationSystems(contexts, _gameplayParameters);
                // The live ball is only copied from; the stepped entity is the copy that
                // RunSimulation returns.
                var fakePlayer = RunSimulation(ticksAfterLastState, _ballGroup.GetSingleEntity(), childSystems, contexts);
                var ballRemoteState = RemoteStateUtil.CreateBallRemoteState(fakePlayer);
                // The resync recipient tells which player this predicted ball state is for.
                CreateBallRemoteState(ballRemoteState).AddResyncRecipient(playerEntity.player.Id);
                Logger.Log($"Virtual Ball tick after {ticksAfterLastState} ticks: {fakePlayer.clock.Tick}");
                // Reactive systems are cleared before the contexts are reset, so they do not react
                // to the entities being torn down.
                childSystems.ClearReactiveSystems();
                contexts.Reset();
            }
        }

        foreach (var inputEntity in _approvedPreResyncGroup)
        {
            foreach (var playerEntity in _gameContext.GetEntitiesWithPlayer(inputEntity.preResyncInput.OwnerId))
            {
                var preResyncInput = inputEntity.preResyncInput;
                // Here the gap is measured from the server tick at which this player's input was
                // received up to the current global clock tick.
                var ticksAfterLastState = _globalClockGroup.GetSingleEntity().clock.Tick -
                    playerEntity.receivedInputServerTimestamp.ServerTick;

                var contexts = new TennisContexts(_gameContext.timeScale.Factor);
                var childSystems = new ServerBallSimulationSystems(contexts, _gameplayParameters);
                var fakePlayer = RunSimulation(ticksAfterLastState,
                    _ballGroup.GetSingleEntity(), childSystems, contexts);
                var ballRemoteState = RemoteStateUtil.CreateBallRemoteState(fakePlayer);
                CreateBallRemoteState(ballRemoteState).AddResyncRecipient(playerEntity.player.Id);
                Logger.Log($"Virtual Ball tick after: {fakePlayer.clock.Tick}");
                childSystems.ClearReactiveSystems();
                contexts.Reset();
            }
        }
    }

    /// <summary>
    /// Gives the fresh game-state context a Rules entity, copies every component of the given ball
    /// onto a new entity in the fresh game context and marks the copy clockable. It then runs
    /// Cleanup followed by Execute once per tick and returns the copy.
    /// </summary>
    private GameEntity RunSimulation(int simulationTicks, GameEntity entity, ServerBallSimulationSystems systems, Contexts contexts)
    {
        contexts.gameState.CreateEntity().AddRules(_gameStateGroup.GetSingleEntity().rules.Rules.Copy());
        GameEntity virtualEntity = contexts.game.CreateEntity();
        entity.CopyTo(virtualEntity);
        // The copy is made clockable so the clock-driven systems in the feature advance it on
        // every step.
        virtualEntity.isClockable = true;
        Logger.Log($"Ball tick before: {entity.clock.Tick}");

        for (var i = 0; i < simulationTicks; i++)
        {
            systems.Cleanup();
            systems.Execute();
        }

        Logger.Log($"Ball tick after: {entity.clock.Tick}");

        return virtualEntity;
    }

    /// <summary>
    /// Transfers every field of the packed ball state, one by one, onto a new entity in the
    /// remote-state context and returns that entity, so the caller can tag it.
    /// </summary>
    private RemoteStateEntity CreateBallRemoteState(BallRemoteStateComponent remoteState)
    {
        var remoteEntity = _remoteContext.CreateEntity();
        remoteEntity.AddBallRemoteState(remoteState.Id, remoteState.HasOwner, remoteState.OwnerId, remoteState.SimulationTick, remoteState.IsInGame, remoteState.HasFlightState, remoteState.Flying, remoteState.ServeThrowing, remoteState.Serving, remoteState.ValidTrajectory, remoteState.LandInbounds, remoteState.InitialVelocity, remoteState.InitialPosition, remoteState.ParametricTime, remoteState.TimeSinceStrokeBegin, remoteState.Gravity, remoteState.Power, remoteState.Restitution, remoteState.TerminalVelocity, remoteState.StrokeContact, remoteState.TicksFromInitialPosition, remoteState.StrokeTick, remoteState.StrokePoint, remoteState.ScoreVariables, remoteState.Score, remoteState.ScoreSpeed, remoteState.ScoreDistance, remoteState.ScoreHeight, remoteState.ScoreHandicapTime, remoteState.StrokeCollision, remoteState.CollisionPlayerId, remoteState.CollisionBallId);
        return remoteEntity;
    }
}
