/*
 * Each tick, while a practice without PracticeEnded exists, turns every ball machine's visual head
 * toward the horizontal direction of the pending launch command. The command is the one picked by
 * Min over OrderId from all BallMachineCommand entities, and the head is eased toward it rather
 * than snapped.
 */
using Entitas;
using UnityEngine;

public class BallMachineAlignmentSystem : IExecuteSystem
{
    private IGroup<GameEntity> _ballMachineGroup;
    private IGroup<GameEntity> _commandGroup;
    private IGroup<GameEntity> _practiceGroup;
    private IGroup<GameStateEntity> _rulesGroup;

    public BallMachineAlignmentSystem(GameContext gameContext, TimeoutContext timeoutContext)
    {
        _ballMachineGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.BallMachine, GameMatcher.BallMachineVisual));
        _commandGroup = gameContext.GetGroup(GameMatcher.BallMachineCommand);
        _practiceGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.PracticeScore).NoneOf(GameMatcher.PracticeEnded));
    }

    public void Execute()
    {
        foreach (var practiceEntity in _practiceGroup)
        {
            foreach (var ballMachineEntity in _ballMachineGroup)
            {
                GameEntity commandEntity = _commandGroup.GetEntities().Min((entityA) => entityA.ballMachineCommand.OrderId);
                if (commandEntity != null)
                {
                    Vector3 targetHorizontalDirection = commandEntity.ballMachineCommand.InitialVelocity;
                    // Zeroing y keeps the head turning only about the vertical axis, however steep
                    // the launch velocity is.
                    targetHorizontalDirection.y = 0;
                    // Lerp with factor 2 × deltaTime covers a fixed share of the remaining
                    // rotation each frame (about 4% at deltaTime 0.02), so the head approaches the
                    // target smoothly and slows as it nears it.
                    ballMachineEntity.ballMachineVisual.HeadTransform.rotation =
                        Quaternion.Lerp(ballMachineEntity.ballMachineVisual.HeadTransform.rotation, Quaternion.LookRotation(targetHorizontalDirection, Vector3.up), 2f * Time.deltaTime);
                }
            }
        }
    }
}
