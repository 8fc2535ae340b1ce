/*
 * Keeps move targets inside each player's walkable rectangle. When a move input is added, its
 * target is tested against every walk-area rect indexed by the owner's id. A target outside is
 * replaced by the point where the segment from the player to the target crosses the rect edge, or
 * by a per-axis clamp when no usable crossing exists. The component's Position is overwritten in
 * place.
 */
using System;
using System.Collections.Generic;
using Entitas;
using UnityEngine;

public class PlayerMoveInputSanitizerSystem : ReactiveSystem<InputEntity>
{
    private readonly GameContext _gameContext;
    private readonly GameStateContext _gameStateContext;

    private readonly IGroup<GameStateEntity> _gameStateGroup;

    public PlayerMoveInputSanitizerSystem(GameContext gameContext, GameStateContext gameStateContext, InputContext inputContext) 
        : base(inputContext)
    {
        _gameContext = gameContext;
        _gameStateContext = gameStateContext;
    }

    protected override ICollector<InputEntity> GetTrigger(IContext<InputEntity> context)
    {
        return context.CreateCollector(InputMatcher.MoveInput.Added());
    }

    /// <summary>
    /// A collector can still hold entities whose MoveInput was removed before this system ran, so
    /// only entities that still have it are processed.
    /// </summary>
    protected override bool Filter(InputEntity entity)
    {
        return entity.hasMoveInput;
    }

    protected override void Execute(List<InputEntity> entities)
    {
        foreach(var moveInput in entities)
        {
            MoveInputComponent moveInputComponent = moveInput.moveInput;

            foreach(GameEntity player in _gameContext.GetEntitiesWithPlayer(moveInput.moveInput.OwnerId))
            {
                foreach(GameStateEntity gameState in _gameStateContext.GetEntitiesWithWalkArea(player.player.Id))
                {
                    var walkableArea = gameState.rect.Value;

                    if(!walkableArea.Contains(moveInputComponent.Position.To2d()))
                    {
                        moveInputComponent.Position = ClampPosition(walkableArea, player.position.Position.To2d(), moveInputComponent.Position.To2d());
                    }
                }
            }
        }
    }

    private Vector3 ClampPosition(Rect walkableArea, Vector2 playerPosition, Vector2 inputPosition)
    {
        Vector2 clampedPosition = Clamp(walkableArea, playerPosition, inputPosition);

        // Clamp returns the zero vector when no edge was crossed. That result, or a crossing
        // within 0.02 of the player, falls back to a per-axis clamp of the target. A genuine
        // crossing at the origin does too.
        if(Vector2.Distance(clampedPosition, playerPosition) < 0.02f || clampedPosition.Equals(Vector2.zero))
        {
            clampedPosition = ClampFallback(walkableArea, inputPosition);
        }
        
        return clampedPosition.To3d();
    }

    private Vector3 Clamp(Rect walkableArea, Vector2 playerPosition, Vector2 inputPosition)
    {
        // Zero is the no-crossing result. With y increasing upward, xmin is the bottom-left
        // corner, xmax the top-left, ymin the top-right and ymax the bottom-right. The four calls
        // therefore test the left, top, right and bottom edges, and a later hit overwrites an
        // earlier one.
        Vector2 sectorPosition = Vector2.zero;
        Vector2 xmin = walkableArea.min;
        Vector2 xmax = walkableArea.min + Vector2.up * walkableArea.height; 
        Vector2 ymin = walkableArea.max;
        Vector2 ymax = walkableArea.max - Vector2.up * walkableArea.height;

        // Example: rect x 0..4, y 0..2, player (2,1), target (6,1). Only the third call, on edge
        // (4,2)-(4,0), hits, with uA = uB = 0.5, giving (4,1).
        TwoSegmentsIntersection(xmin, xmax, playerPosition, inputPosition, ref sectorPosition);
        TwoSegmentsIntersection(xmax, ymin, playerPosition, inputPosition, ref sectorPosition);
        TwoSegmentsIntersection(ymin, ymax, playerPosition, inputPosition, ref sectorPosition);
        TwoSegmentsIntersection(ymax, xmin, playerPosition, inputPosition, ref sectorPosition);

        return sectorPosition;
    }

    /// <summary>
    /// The Vector2 argument is widened with z = 0. Then x and y are clamped independently, so (6,3)
    /// in a 0..4 by 0..2 rect becomes (4,2).
    /// </summary>
    private Vector3 ClampFallback(Rect walkableArea, Vector3 position)
    {
        if(position.x > walkableArea.xMax) position.x = walkableArea.xMax;
        if(position.x < walkableArea.xMin) position.x = walkableArea.xMin;
        if(position.y > walkableArea.yMax) position.y = walkableArea.yMax;
        if(position.y < walkableArea.yMin) position.y = walkableArea.yMin;
        return position;
    }

    private bool TwoSegmentsIntersection(Vector2 P, Vector2 Q, Vector2 A, Vector2 B, ref Vector2 intersection)
    {
        float px = P.x;
        float py = P.y;
        float qx = Q.x;
        float qy = Q.y;
        float ax = A.x;
        float ay = A.y;
        float bx = B.x;
        float by = B.y;

        // uA is the fraction along PQ and uB the fraction along AB where the two lines meet. Both
        // share one denominator, which is zero for parallel segments; the resulting infinity or
        // NaN fails the range test below.
        float uA = ((px - ax) * (ay - by) - (py - ay) * (ax - bx)) / ((px - qx) * (ay - by) - (py - qy) * (ax - bx));
        float uB = -((px - qx) * (py - ay) - (py - qy) * (px - ax)) / ((px - qx) * (ay - by) - (py - qy) * (ax - bx));

        // Both fractions within 0..1 means the crossing lies on both segments, endpoints included.
        bool result = (0 <= uA && uA <= 1 && 0 <= uB && uB <= 1);

        if(result) 
        {
            intersection = new Vector2 (px + uA * (qx-px), py + uA * (qy-py));
        }
        return result;
    }
}
