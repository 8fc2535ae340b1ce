/*
 * Drives the local player's move-path visuals from the current movement, a saved move and fresh
 * move input. A moving player gets the first visual drawn from its root position to the movement
 * target. When a saved move exists, a second visual runs from that target on to the saved
 * position. An idle player with a saved move gets the first visual re-aimed straight at it;
 * without one, both visuals are turned off. Tap feedback is refreshed for every local player in
 * both cases.
 */
using Entitas;
using UnityEngine;

public class PlayerVisualPositionInputSystem : IExecuteSystem
{
    private readonly HistoryContext _historyContext;
    
    private readonly IGroup<GameEntity> _movingPlayerGroup;
    private readonly IGroup<GameEntity> _idlePlayerGroup;
    private readonly IGroup<GameEntity> _savedMoveGroup;
    private readonly IGroup<GameEntity> _visualGroup;
    private readonly IGroup<GameEntity> _feedbackGroup;
    private readonly IGroup<InputEntity> _moveInputGroup;

    public PlayerVisualPositionInputSystem(GameContext context, HistoryContext historyContext, InputContext inputContext)
    {
        _historyContext = historyContext;
        _movingPlayerGroup =
            context.GetGroup(GameMatcher.AllOf(
                GameMatcher.LocalPlayer,
                GameMatcher.Movement,
                GameMatcher.RootTransform));

        _idlePlayerGroup =
            context.GetGroup(GameMatcher.AllOf(
                    GameMatcher.LocalPlayer,
                    GameMatcher.RootTransform)
                .NoneOf(
                    GameMatcher.Movement));

        _savedMoveGroup =
            context.GetGroup(GameMatcher.SavedMoveInput);

        // Entries 0 and 1 of this group act as first and second visual. TurnOffAllMovementVisual
        // checks for two entries; the other methods index them directly.
        _visualGroup =
            context.GetGroup(GameMatcher.AllOf(
                GameMatcher.PlayerVisualInputPosition,
                GameMatcher.ValidMoveVisual));

        _feedbackGroup =
            context.GetGroup(GameMatcher.AllOf(GameMatcher.MoveInputFeedbackVisual));

        _moveInputGroup =
            inputContext.GetGroup(InputMatcher.AllOf(InputMatcher.MoveInput));
    }

    public void Execute()
    {
        foreach (GameEntity playerEntityForTurnOn in _movingPlayerGroup)
        {
            TurnOnFirstMovementVisual(playerEntityForTurnOn);
            SetFutureCheckpoint(playerEntityForTurnOn);
            ShowTapFeedback(playerEntityForTurnOn);
        }

        foreach (GameEntity playerEntityForTurnOff in _idlePlayerGroup)
        {
            // TurnOnSecondMovementVisual reads the saved move with GetSingleEntity, so this count
            // check keeps that result non-null.
            if (_savedMoveGroup.count > 0)
                TurnOnSecondMovementVisual(playerEntityForTurnOff);
            else
                TurnOffAllMovementVisual();
            ShowTapFeedback(playerEntityForTurnOff);
        }
    }

    private void ShowTapFeedback(GameEntity player)
    {
        foreach (var feedbackEntity in _feedbackGroup)
        {
            var simpleTrailView = feedbackEntity.moveInputFeedbackVisual.Visual;
            // The trail hides only when there is no active movement, no saved move and no move
            // input this frame. Afterwards each current input and then each saved move replays the
            // tap animation.
            if (!player.hasMovement &&
                _savedMoveGroup.GetEntities().Length == 0 &&
                _moveInputGroup.GetEntities().Length == 0)
            {
                simpleTrailView.Hide();
            }

            foreach (var inputEntity in _moveInputGroup)
            {
                simpleTrailView.ShowTapAnimation(inputEntity.moveInput.Position);
            }
            
            foreach (var moveEntity in _savedMoveGroup)
            {
                simpleTrailView.ShowTapAnimation(moveEntity.savedMoveInput.Position);
            }
        }
    }

    private void TurnOffAllMovementVisual()
    {
        // With fewer than two visuals, nothing is turned off.
        if (_visualGroup.count >= 2)
        {
            _visualGroup.GetEntities()[0].playerVisualInputPosition.Visual.TurnOff();
            _visualGroup.GetEntities()[1].playerVisualInputPosition.Visual.TurnOff();
        }
    }

    private void TurnOnFirstMovementVisual(GameEntity entity)
    {
        var movement = entity.movement;
        var rootTransform = entity.rootTransform;
        var firstMovement = _visualGroup.GetEntities()[0].playerVisualInputPosition.Visual;

        firstMovement.SetSourceAndTarget(rootTransform.Transform.position,
            movement.TargetPosition);

        // The trajectory is enabled only for a target not yet found in this player's move-input
        // history. Unity's Vector3 == compares approximately, so a near-identical target also
        // counts as seen.
        var shownForTheFirstTime = true;
        foreach (var moveInputEntity in _historyContext.GetEntitiesWithMoveInput(entity.player.Id))
        {
            if (moveInputEntity.moveInput.Position == movement.TargetPosition)
                shownForTheFirstTime = false;
        }
        
        firstMovement.TurnOn();
        
        if (entity.isLockedMovement || entity.isJogging)
            firstMovement.SetAutomatic();
        if (shownForTheFirstTime)
            firstMovement.EnableTrajectory();
    }

    private void TurnOnSecondMovementVisual(GameEntity entity)
    {
        var firstMovementVisual = _visualGroup.GetEntities()[0].playerVisualInputPosition.Visual;
        var saveMoveInputComponent = _savedMoveGroup.GetSingleEntity().savedMoveInput;
        var secondMovementVisual = _visualGroup.GetEntities()[1].playerVisualInputPosition.Visual;

        // The first visual now runs from the root straight to the saved position, and the second
        // is switched off.
        secondMovementVisual.TurnOff();
        firstMovementVisual.SetSourceAndTarget(entity.rootTransform.Transform.position,
            saveMoveInputComponent.Position);
    }

    private void SetFutureCheckpoint(GameEntity entity)
    {
        foreach (var savedMove in _savedMoveGroup)
        {
            SavedMoveInputComponent saveMoveInputComponent = savedMove.savedMoveInput;
            MovementComponent movement = entity.movement;
            RootTransformComponent rootTransform = entity.rootTransform;
            MovementInputVisual secondMovementVisual = _visualGroup.GetEntities()[1].playerVisualInputPosition.Visual;
            secondMovementVisual.SetSourceAndTarget(movement.TargetPosition, saveMoveInputComponent.Position);

            // Both the saved position and the movement target must be more than 0.1 units from the
            // root. Example: with the root at the origin and the target at (0, 0, 0.05), 0.05 ≤
            // 0.1, so the second visual turns off even though its endpoints were just set.
            bool showSecondMovementVisual =
                (Vector3.Distance(saveMoveInputComponent.Position, rootTransform.Transform.position) > 0.1f &&
                 Vector3.Distance(movement.TargetPosition, rootTransform.Transform.position) > 0.1f);
            
            if (showSecondMovementVisual)
            {
                secondMovementVisual.TurnOn();
                secondMovementVisual.EnableTrajectory();
            }
            else
            {
                secondMovementVisual.TurnOff();
            }
        }
    }
}
