/*
 * Creates a time-to-opponent-strike input for the local stroking player. The input is created only
 * while the player has no TimeToOpponentStrike yet and is not a practice player. For each ball and
 * each stroke-collision holder, it finds the opponent by team and asks MathUtil for the time until
 * that opponent strikes. The result is stamped for the next tick. PlayerStaminaSpeedUpdateSystem
 * later turns it into a component, and that component removes the player from this group.
 */
using Entitas;

public class TimeToOpponentStrikeInputCreatorSystem : IExecuteSystem {
    private readonly IGroup<GameEntity> _cleanGroup;
    private readonly IGroup<GameEntity> _ballGroup;
    private readonly IGroup<GameEntity> _collisionGroup;
    private readonly GameContext _gameContext;
    private readonly InputContext _inputContext;

    public TimeToOpponentStrikeInputCreatorSystem(GameContext context, InputContext inputContext) {
        _cleanGroup = context.GetGroup(GameMatcher
            .AllOf(GameMatcher.Stroker, GameMatcher.Clock, GameMatcher.Team, GameMatcher.StaminaSpeed,
                GameMatcher.Player, GameMatcher.LocalPlayer).NoneOf(GameMatcher.TimeToOpponentStrike,
                GameMatcher.PracticePlayer));
        _ballGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.Ball));

        _collisionGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.StrokeCollisionHolder));

        _gameContext = context;
        _inputContext = inputContext;
    }

    public void Execute() {
        foreach (var playerEntity in _cleanGroup.GetEntities()) {
            foreach (var clientBallEntity in _ballGroup.GetEntities()) {
                foreach (var networkBall in _collisionGroup) {
                    // The opponent is the single entity on the opposing team.
                    var opponentPlayerEntity = _gameContext.GetEntitiesWithTeam(playerEntity.team.GetOpponentTeam())
                        .SingleEntity();
                    var timeToOpposingStroke =
                        MathUtil.TimeToOpponentStrike(clientBallEntity, opponentPlayerEntity);
                    _inputContext.CreateEntity().AddTimeToOpponentStrikeInput(
                        playerEntity.clock.Tick + 1, // Apply on the next tick
                        playerEntity.player.Id,
                        timeToOpposingStroke);
                }
            }
        }
    }
}
