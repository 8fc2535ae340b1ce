/*
 * Handles a serve throw when a throw input's owner holds the Server role. The player is set
 * serving with movement locked, and a contact point for the serve stroke is derived from the
 * player's position and attributes. A stroke contact is then recorded that expires a fixed 0.8
 * seconds later and carries score inputs for that contact.
 */
using Entitas;
using UnityEngine;

public class ServeThrowSystem : IExecuteSystem{
    private GameContext _gameContext;

    private IGroup<InputEntity> _throwInputGroup;

    public ServeThrowSystem(GameContext gameContext, InputContext inputContext) {
        _gameContext = gameContext;
        _throwInputGroup = inputContext.GetGroup(InputMatcher.ThrowInput);
    }

    public void Execute() {
        foreach (var inputEntity in _throwInputGroup) {
            var playerEntity = _gameContext.GetEntitiesWithPlayer(inputEntity.throwInput.OwnerId).SingleEntity();
            if (playerEntity.hasServer) {
                playerEntity.isServing = true;
                playerEntity.isLockedMovement = true;
                // The balls needs to be thrown towards the contact position where the player will hit it, so the y position is key
                var yBallHandsPosition = BallTrajectoryUtil.BallPositionOnPlayerHands(playerEntity.position.Position, playerEntity.gameplayAttributes);
                var yContactPosition = BallTrajectoryUtil.GetThrowStrokeContactPoint(playerEntity.position.Position, playerEntity.gameplayAttributes);
                var contactTimeMin = 0.8f; // seconds
                var height = yContactPosition.y - yBallHandsPosition.y;
                var constants = new TrajectoryMath.WorldConstants(1f, -9.8f, new Vector3(0f, -22f, 0f));
                var ballVelocity = BallTrajectoryUtil.GetThrowInitialVelocity(height, strokeContactTime: contactTimeMin, constants);
                
                // Shot Score Calculator
                var playerCenter = CharacterUtil.CharacterReachCenter(playerEntity.position.Position, playerEntity.gameplayAttributes);
                // This is the distance from the player's reach center to the contact point; for a
                // serve, the ball speed at the stroke is fixed at zero.
                var strokeDistance = (yContactPosition - playerCenter).magnitude;
                var ballSpeedAtStroke = 0f;
                var ballHeightAtStroke = yContactPosition.y;
                var scoreVariables = new BallScoreCalculator.ScoreVariables{
                    StrokeDistance = strokeDistance,
                    BallHeight = ballHeightAtStroke,
                    BallSpeedAtStrokePosition = ballSpeedAtStroke
                };

                // The contact delay is converted to fixed ticks and truncated, so 0.8 s at a 0.02
                // s step gives 40. The second argument adds it to the player's clock tick for an
                // absolute expiry, so the player needs a clock. Replace overwrites an earlier
                // contact instead of throwing.
                var expireTime = (int)(contactTimeMin / _gameContext.timeScale.unscaledFixedDeltaTime);
                playerEntity.ReplaceStrokeContact(expireTime, playerEntity.clock.Tick + expireTime, yContactPosition, scoreVariables);
            }
        }
    }
}
