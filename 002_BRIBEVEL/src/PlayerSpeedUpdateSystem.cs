/*
 * Sets each clockable player's speed every tick from its base character speed. A movement handicap
 * is applied as a fractional cut, e.g. speed 8 with handicap 0.25 gives 8 × 0.75 = 6. Without a
 * handicap, the base speed is used unchanged.
 */
using Entitas;

public class PlayerSpeedUpdateSystem : IExecuteSystem {
    private readonly GameContext _context;
    private readonly IGroup<GameEntity> _group;

    public PlayerSpeedUpdateSystem(GameContext context) {
        _context = context;
        _group = context.GetGroup(GameMatcher.AllOf(GameMatcher.Speed, GameMatcher.GameplayAttributes,
            GameMatcher.Clockable));
    }

    public void Execute() {
        foreach (var playerEntity in _group) {
            var speed = playerEntity.gameplayAttributes.CharacterSpeed;
            if (playerEntity.hasMovementHandicap) {
                speed *= (1 - playerEntity.movementHandicap.Value);
            }
            playerEntity.speed.Value = speed;
        }
    }
}
