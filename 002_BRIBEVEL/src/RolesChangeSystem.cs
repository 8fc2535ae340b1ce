/*
 * Applies role flags from this frame's inputs. A stroke makes its owner the stroker and clears
 * serving and receiving; a receive input makes its owner the receiver and locks movement.
 */
using Entitas;

/// <summary>
/// This system transforms the Player role depending on the Inputs.
/// </summary>
public class RolesChangeSystem : IExecuteSystem{
    private GameContext _gameContext;

    private IGroup<InputEntity> _strokeInputGroup;
    private IGroup<InputEntity> _receiveInputGroup;

    public RolesChangeSystem(GameContext gameContext, InputContext inputContext) {
        _gameContext = gameContext;
        _strokeInputGroup = inputContext.GetGroup(InputMatcher.StrokeInput);
        _receiveInputGroup = inputContext.GetGroup(InputMatcher.ReceiveBallInput);
    }

    public void Execute() {
        foreach (var inputEntity in _strokeInputGroup) {
            // Each input's owner must map to one player entity.
            var playerEntity = _gameContext.GetEntitiesWithPlayer(inputEntity.strokeInput.OwnerId).SingleEntity();
            playerEntity.isStroker = true;
            playerEntity.isServing = false;
            playerEntity.isReceiver = false;
        }

        // Receive inputs run after strokes, so a player with both in one frame ends as receiver,
        // not stroker.
        foreach (var inputEntity in _receiveInputGroup) {
            var playerEntity = _gameContext.GetEntitiesWithPlayer(inputEntity.receiveBallInput.OwnerId).SingleEntity();
            playerEntity.isStroker = false;
            playerEntity.isReceiver = true;
            playerEntity.isLockedMovement = true;
        }
    }
}
