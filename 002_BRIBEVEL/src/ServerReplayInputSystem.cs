/*
 * Feeds recorded inputs back into the simulation. On each Execute it scans the whole replay array
 * and, for every entry whose tick is one less than the global clock tick, creates an approved
 * input entity carrying the matching Pre* component. Those entities fall into the
 * Pre*-plus-Approved groups that InputAckSystem reads, so replayed inputs are acknowledged and
 * broadcast like live ones. Replay advances only as the game's global clock ticks.
 */
using Entitas;
using Pitaya.Serialization;

public class ServerReplayInputSystem : IExecuteSystem
{
    /// <summary>
    /// The array is held for the system's lifetime and scanned in full every frame, so it need not
    /// be sorted.
    /// </summary>
    private Replay.Input[] _inputs;
    private InputContext _inputContext;
    private IGroup<GameEntity> _globalClockGroup;

    public ServerReplayInputSystem(Replay.Input[] inputs, 
        GameContext gameContext,
        InputContext inputContext)
    {
        _inputs = inputs;
        _inputContext = inputContext;
        _globalClockGroup = gameContext.GetGroup(
            GameMatcher.AllOf(GameMatcher.Clock,
                GameMatcher.GlobalClock));
    }

    public void Execute()
    {
        // With no global clock entity nothing is replayed.
        foreach (var globalClockEntity in _globalClockGroup)
        {
            foreach (var replayInput in _inputs)
            {
                // At global tick 101 only entries stamped 100 are replayed. If the clock jumps
                // from 100 to 102, Tick - 1 takes the values 99 and 101, so entries stamped 100
                // are never replayed. Several entries with the same tick each get their own
                // entity.
                if (replayInput.tick == globalClockEntity.clock.Tick - 1)
                {
                    // The entity is created and approved before the type is examined, so a type
                    // not handled by the switch leaves an entity holding only the Approved flag.
                    var inputEntity = _inputContext.CreateEntity();
                    inputEntity.isApproved = true;
                    
                    switch (replayInput.type)
                    {
                        case InputMessageType.EmojiInput:
                            // Each cast assumes the message matches the type tag; a mismatched
                            // message throws InvalidCastException.
                            var emojiInput = (EmojiInputComponent)replayInput.message;
                            Logger.Log($"Add PreEmojiInput for player {emojiInput.OwnerId} at tick {emojiInput.SimulationTick}, server tick: {globalClockEntity.clock.Tick}");
                            
                            // The client's recorded SimulationTick is kept rather than the replay
                            // tick, so InputAckSystem's logs show the client's tick.
                            inputEntity.AddPreEmojiInput(
                                emojiInput.SimulationTick,
                                emojiInput.OwnerId,
                                emojiInput.EmojiId);
                            break;
                        
                        case InputMessageType.ForfeitInput:
                            var forfeitInput = (ForfeitInputComponent)replayInput.message;
                            Logger.Log($"Add PreMoveInput for player {forfeitInput.OwnerId} at tick {forfeitInput.SimulationTick}, server tick: {globalClockEntity.clock.Tick}");

                            inputEntity.AddPreForfeitInput(
                                forfeitInput.SimulationTick,
                                forfeitInput.OwnerId);
                            break;
                        
                        case InputMessageType.MoveInput:
                            var moveInput = (MoveInputComponent)replayInput.message;
                            Logger.Log($"Add PreMoveInput for player {moveInput.OwnerId} at tick {moveInput.SimulationTick}, server tick: {globalClockEntity.clock.Tick}");
                            
                            inputEntity.AddPreMoveInput(
                                moveInput.SimulationTick, 
                                moveInput.OwnerId, 
                                moveInput.Position,
                                moveInput.Rally);
                            break;
                        case InputMessageType.StrokeInput:
                            var strokeInput = (StrokeInputComponent)replayInput.message;
                            Logger.Log($"Add PreStrokeInput for player {strokeInput.OwnerId} at tick {strokeInput.SimulationTick}, server tick: {globalClockEntity.clock.Tick}");
                            
                            // The arguments are positional and must follow AddPreStrokeInput's
                            // parameter order.
                            inputEntity.AddPreStrokeInput(
                                strokeInput.SimulationTick, 
                                strokeInput.OwnerId, 
                                strokeInput.InitialVelocity,
                                strokeInput.TargetPosition,
                                strokeInput.SwipeNormalizedSpeed,
                                strokeInput.SwipeDirection,
                                strokeInput.SwipeLength);
                            break;
                        case InputMessageType.ThrowInput:
                            var throwInput = (ThrowInputComponent)replayInput.message;
                            Logger.Log($"Add PreThrowInput for player {throwInput.OwnerId} at tick {throwInput.SimulationTick}, server tick: {globalClockEntity.clock.Tick}");
                            
                            inputEntity.AddPreThrowInput(
                                throwInput.SimulationTick, 
                                throwInput.OwnerId);
                            break;
                    
                        case InputMessageType.ReceiveBallInput:
                            var receiveBallInput = (ReceiveBallInputComponent)replayInput.message;
                            Logger.Log($"Add PreReceiveBallInput for player {receiveBallInput.OwnerId} at tick {receiveBallInput.SimulationTick}, server tick: {globalClockEntity.clock.Tick}");
                            
                            inputEntity.AddPreReceiveBallInput(
                                receiveBallInput.SimulationTick, 
                                receiveBallInput.OwnerId);
                            break;
                        
                        case InputMessageType.TimeToOpponentStrikeInput:
                            var timeToOpponentStrikeInput = (TimeToOpponentStrikeInputComponent)replayInput.message;
                            Logger.Log($"Add PreTimeToOpponentStrikeInput for player {timeToOpponentStrikeInput.OwnerId} at tick {timeToOpponentStrikeInput.SimulationTick}, server tick: {globalClockEntity.clock.Tick}");
                            
                            // The recorded Value is passed through unchanged.
                            inputEntity.AddPreTimeToOpponentStrikeInput(
                                timeToOpponentStrikeInput.SimulationTick, 
                                timeToOpponentStrikeInput.OwnerId,
                                timeToOpponentStrikeInput.Value);
                            break;
                    }
                }
            }
        }
    }
}
