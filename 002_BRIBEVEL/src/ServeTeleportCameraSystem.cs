/*
 * When a rally starts or a serve is retried, works out where the local player stands. It takes the
 * team's T position, then the server or receiver position from the current score. It creates one
 * TeleportCamera entity carrying these positions, with serving mode for the server and rally mode
 * otherwise. The teleport camera system then applies and removes that entity.
 */
using DG.Tweening;
using Entitas;
using UnityEngine;

public class ServeTeleportCameraSystem : IExecuteSystem
{
    private GameContext _gameContext;
    private IGroup<GameStateEntity> _gotoServiceGroup;
    private IGroup<GameEntity> _playerGroup;
    private IGroup<GameEntity> _teleportGroup;

    public ServeTeleportCameraSystem(GameContext gameContext, GameStateContext gameStateContext)
    {
        _gameContext = gameContext;
        _gotoServiceGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(GameStateMatcher.Score, GameStateMatcher.Rules).AnyOf(GameStateMatcher.StartRally, GameStateMatcher.RetryServe));
        _playerGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Player, GameMatcher.Position, GameMatcher.Team, GameMatcher.LocalPlayer));
        _teleportGroup = gameContext.GetGroup(GameMatcher.TeleportCamera);
    }

    public void Execute()
    {
        foreach (var gotoServiceEntity in _gotoServiceGroup)
        {
            foreach (var _player in _playerGroup)
            {
                var tPosition = gotoServiceEntity.rules.Rules.GetTPosition(_player.team.Team);
                var isServing = false;
                // A new rally names its server by Id, while a retried serve keeps whoever has the
                // Server component.
                if (gotoServiceEntity.hasStartRally)
                {
                    isServing = gotoServiceEntity.startRally.ServerId == _player.player.Id;
                }
                else if(gotoServiceEntity.hasRetryServe)
                {
                    isServing = _player.hasServer;
                }

                var scoreTeamA = gotoServiceEntity.score.ScoreTeamA;
                var scoreTeamB = gotoServiceEntity.score.ScoreTeamB;
                // Defaults to the receiver position and is replaced with the server position below
                // when serving.
                var usPosition = gotoServiceEntity.rules.Rules.GetServeReceiverPosition(scoreTeamA, scoreTeamB, _player.team.Team);
                if (isServing)
                {
                    usPosition = gotoServiceEntity.rules.Rules.GetServerPosition(scoreTeamA, scoreTeamB, _player.team.Team);
                }
                // Creates a request only when none is pending, so repeated frames or several
                // players do not queue more than one.
                if (_teleportGroup.count == 0)
                {
                    _gameContext.CreateEntity().AddTeleportCamera(usPosition, tPosition, isServing ? CameraMode.ServingCamera : CameraMode.RallyCamera);
                }
            }
        }
    }
}
