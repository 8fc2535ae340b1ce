/*
 * Per-tick systems used when replaying a ball, in order: clock, history move inputs copied for
 * that tick, parametric ball movement, ball history writing, then input cleanup.
 */
using Entitas;

public class FastForwardBallSystems : Feature
{
    public FastForwardBallSystems(Contexts contexts) : base("Client Ball FF Systems")
    {
        Add(new ClockSystem(contexts.game, contexts.gameState));
        Add(new FastForwardInputCreatorSystem(contexts.game, contexts.history, contexts.input));
        Add(new BallParametricMovementSystem(contexts.game));
        Add(new BallHistoryWriterSystem(contexts.game, contexts.history));
        Add(new InputCleanupSystem(contexts.input));
    }
}
