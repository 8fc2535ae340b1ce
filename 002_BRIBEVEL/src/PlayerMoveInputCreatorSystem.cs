/*
 * Converts screen taps into move inputs for the local player, projecting each tap onto ground
 * geometry through the gameplay camera. An unlocked player gets a MoveInput for the next tick. A
 * locked receiver has the tap kept as a single saved move, and any other locked player gets a
 * FakeMoveInput. Saved moves are dropped while a Point, Fault, RetryServe or StartRally state
 * exists, and become real move inputs once the player's movement unlocks.
 */
using Entitas;
using UnityEngine;

public class PlayerMoveInputCreatorSystem : IExecuteSystem
{
    private readonly InputContext _inputContext;
    private readonly GameContext _gameContext;

    private readonly IGroup<GameEntity> _playerGroup;
    private readonly IGroup<GameEntity> _cameraGroup;
    private readonly IGroup<GameEntity> _savedMoveGroup;
    private readonly IGroup<GameStateEntity> _rallyGroup;
    private readonly IGroup<GameStateEntity> _endRallyGroup;
    private readonly IGroup<InputEntity> _tapGroup;

    public PlayerMoveInputCreatorSystem(GameContext gameContext, InputContext inputContext, GameStateContext gameStateContext)
    {
        _inputContext = inputContext;
        _gameContext = gameContext;

        _tapGroup = inputContext.GetGroup(InputMatcher.Tap);
        _cameraGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.GameplayCamera));
        _playerGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Player, GameMatcher.LocalPlayer, GameMatcher.Clock));
        _savedMoveGroup = gameContext.GetGroup(GameMatcher.SavedMoveInput);
        _rallyGroup = gameStateContext.GetGroup(GameStateMatcher.RallyCounter);
        _endRallyGroup = gameStateContext.GetGroup(GameStateMatcher.AnyOf(GameStateMatcher.Point, GameStateMatcher.Fault, GameStateMatcher.RetryServe, GameStateMatcher.StartRally));
    }

    public void Execute()
    {
        // Any of these states discards all saved moves before this frame's taps are handled.
        foreach (GameStateEntity end in _endRallyGroup.GetEntities())
        {
            foreach(GameEntity savedMove in _savedMoveGroup.GetEntities())
            {
                savedMove.Destroy();
            }
        }

        foreach(InputEntity tap in _tapGroup.GetEntities())
        {
            foreach (GameEntity player in _playerGroup.GetEntities())
            {
                foreach (GameEntity cameraEntity in _cameraGroup)
                {
                    Vector3 taPosition = Get3DPositionFromTap(tap.tap.Position, cameraEntity.gameplayCamera.Camera);

                    if(!player.isLockedMovement)
                    {
                        // The move is scheduled for the next tick and tagged with the current
                        // rally number. GetSingleEntity requires exactly one RallyCounter entity.
                        _inputContext.CreateEntity().AddMoveInput(player.clock.Tick + 1, player.player.Id, taPosition, _rallyGroup.GetSingleEntity().rallyCounter.Rally);
                    }
                    else
                    {
                        if(player.isReceiver)
                        {
                            GameEntity savedMove;
                            // Only one saved move is kept. A later tap while still locked replaces
                            // the existing entity's data instead of adding another.
                            if(_savedMoveGroup.count == 0)
                            {
                                savedMove = _gameContext.CreateEntity();
                            }
                            else
                            {
                                savedMove = _savedMoveGroup.GetSingleEntity();
                            }
                            savedMove.ReplaceSavedMoveInput(player.clock.Tick + 1, player.player.Id, taPosition, _rallyGroup.GetSingleEntity().rallyCounter.Rally);
                        }
                        else
                        {
                            _inputContext.CreateEntity().AddFakeMoveInput(player.player.Id, taPosition);
                        }
                    }
                }
            }
        }

        // Iterates a snapshot because converted saved moves are destroyed inside the loop. The
        // saved tick is not reused: the move input is stamped with the owner's tick at unlock plus
        // one, keeping the saved position and rally.
        foreach(GameEntity saveMove in _savedMoveGroup.GetEntities())
        {
            var player = _gameContext.GetEntitiesWithPlayer(saveMove.savedMoveInput.OwnerId).SingleEntity();
            if(!player.isLockedMovement)
            {
                _inputContext.CreateEntity().AddMoveInput(player.clock.Tick + 1, player.player.Id, saveMove.savedMoveInput.Position, saveMove.savedMoveInput.Rally);
                saveMove.Destroy();
            }
        }
    }

    /// <summary>
    /// Casts a ray from the camera through the screen point against the InputGround layer, up to
    /// 100 units. When the ray hits nothing, raycastHit keeps its default and the returned point is
    /// the zero vector.
    /// </summary>
    private Vector3 Get3DPositionFromTap(Vector3 tapPosition, Camera camera)
    {
        int layerMask = LayerMask.GetMask("InputGround");

        Ray ray = camera.ScreenPointToRay(tapPosition);

        RaycastHit raycastHit;

        Physics.Raycast(ray, out raycastHit, 100, layerMask);
        
        return raycastHit.point;
    }
}
