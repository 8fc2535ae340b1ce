/*
 * Each frame, takes the serve side from the current score and the back-court half of the camera
 * player's team, and passes both to every gameplay camera as interest points; with several players
 * or score entities the last call wins.
 */
using Entitas;

public class CameraServingSideSystem : IExecuteSystem
{
    private readonly IGroup<GameEntity> _cameraGroup;
    private readonly IGroup<GameEntity> _playerGroup;
    private readonly IGroup<GameStateEntity> _scoresRulesGroup;

    public CameraServingSideSystem(GameContext gameContext, GameStateContext gameStateContext)
    {
        _cameraGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.GameplayCamera));
        _playerGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.CameraPlayer, GameMatcher.RootTransform, GameMatcher.Team));
        _scoresRulesGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(GameStateMatcher.Rules, GameStateMatcher.Score));
    }

    public void Execute()
    {
        foreach (var cameraEntity in _cameraGroup)
        {
            foreach (var _player in _playerGroup)
            {
                foreach (var scoreEntity in _scoresRulesGroup)
                {
                    // Serve side depends on both teams' scores.
                    var servingSide = scoreEntity.rules.Rules.GetServeSide(scoreEntity.score.ScoreTeamA, scoreEntity.score.ScoreTeamB);
                    var backCourt = scoreEntity.rules.Rules.GetHalfCourtSide(_player.team.Team);
                    cameraEntity.gameplayCamera.Interface.SetServingInterestPoints(servingSide, backCourt);
                }
            }
        }
    }
}
