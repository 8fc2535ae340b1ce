/*
 * Starts an automatic walk for each player that is flagged PendingAutomaticWalk and has no
 * Movement. The walk goes toward x = 0 and y = 0 at the current z, at 0.18 of the player's speed.
 * The player is set jogging and the pending flag is cleared, so the walk starts only once.
 */
using Entitas;
using UnityEngine;

public class PlayerAutomaticWalkSystem : IExecuteSystem
{
    readonly IGroup<GameEntity> _cleanGroup;

    public PlayerAutomaticWalkSystem(GameContext context)
    {
        _cleanGroup = context.GetGroup(
            GameMatcher
                .AllOf(
                    GameMatcher.Position, GameMatcher.Speed, GameMatcher.Team, GameMatcher.AutomaticWalker,
                    GameMatcher.PendingAutomaticWalk, GameMatcher.StaminaSpeed)
                .NoneOf(GameMatcher.Movement));
    }

    public void Execute()
    {
        foreach (var entity in _cleanGroup.GetEntities())
        {
            // For example, a base speed of 5 gives a walking speed of 0.9.
            var movementSpeed = entity.speed.Value * 0.18f;

            // Keeping only z sends the player sideways onto the x = 0 line without moving them
            // along z.
            var xzTarget = new Vector3(0, 0, entity.position.Position.z);

            entity.ReplaceMovement(entity.position.Position, 0, xzTarget, movementSpeed);

            entity.isJogging = true;
            entity.isPendingAutomaticWalk = false;
            // The value is read back from the Movement just written, so stamina speed matches the
            // walking speed.
            entity.staminaSpeed.Value = entity.movement.Speed;
        }
    }
}
