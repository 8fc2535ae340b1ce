/*
 * Groups the ball machine systems into one feature and fixes their order each tick. Pending timers
 * are cancelled on stroke input before new ones are created. Launches happen before fired commands
 * are expired or reset, and stroke-fail timers are created last.
 */
using Entitas;

public class BallMachineSystems : Feature
{
    public BallMachineSystems(GameplayConfig config, Contexts contexts) : base("Ball Machine Systems")
    {
        Add(new BallMachineStrokeFailCancelSystem(contexts.input, contexts.timeout));
        Add(new BallMachineRequestCreateSystem(contexts.game, contexts.input, contexts.timeout));
        Add(new BallMachineAlignmentSystem(contexts.game, contexts.timeout));
        Add(new BallMachinePlayerStrokeFailSystem(contexts.game, contexts.timeout));
        Add(new BallMachineSystem(contexts.game, contexts.timeout, contexts.gameState));
        Add(new BallMachineCommandExpiringSystem(contexts.game));
        Add(new BallMachineStrokeFailRequestCreateSystem(config, contexts.game, contexts.input, contexts.timeout));
    }
}
