/*
 * Forwards practice events to the analytics service. Valid enter events produce an enter report,
 * and valid end and exit events report elapsed time, points and ball counts, then reset the
 * practice memory. For hit-ball events, the local player's owned balls decide the payload: points
 * come from target hit events when the ball landed in bounds, and zero otherwise. The event is
 * then marked valid so the cleanup system destroys it, and each report is paired with practice
 * memory from the score keepers.
 */
using Entitas;

public class PracticeAnalyticsSystem : IExecuteSystem{
    private GameContext _gameContext;

    private IGroup<GameEntity> _enteredTrainingGroup;
    private IGroup<GameEntity> _trainingInterruptedgGroup;
    private IGroup<GameEntity> _trainingEndGroup;
    private IGroup<GameEntity> _trainingExitGroup;
    private IGroup<GameEntity> _scoreKeeperGroup;
    private IGroup<GameEntity> _timerGroup;
    private IGroup<GameEntity> _hitEventGroup;
    private IGroup<GameEntity> _practiceHitGroup;
    private IGroup<GameEntity> _ballAfterStrokeGroup;
    private IGroup<GameEntity> _localPlayerGroup;

    private ITennisAnalytics _analytics;

    public PracticeAnalyticsSystem(ITennisAnalytics analytics, GameContext context) {
        _analytics = analytics;
        _gameContext = context;
        _enteredTrainingGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.PracticeEnterEvent, GameMatcher.PracticeValidEvent));
        _trainingEndGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.PracticeEndEvent, GameMatcher.PracticeValidEvent));
        _trainingExitGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.PracticeExitEvent, GameMatcher.PracticeValidEvent));
        _scoreKeeperGroup = context.GetGroup(GameMatcher.PracticeScore);
        _timerGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.Clock));
        _hitEventGroup = context.GetGroup(GameMatcher.TargetHitEvent);
        _ballAfterStrokeGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.Owner));
        _localPlayerGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.Player, GameMatcher.LocalPlayer, GameMatcher.Position));
        _practiceHitGroup = context.GetGroup(GameMatcher.PracticeHitBallEvent);
    }

    public void Execute() {
        // Only events already marked valid by whoever created them are reported here.
        foreach (var practiceStartedEntity in _enteredTrainingGroup.GetEntities()) {
            _analytics.TrainingCampEnter();
        }

        foreach (var practiceEndedEntity in _trainingEndGroup.GetEntities()) {
            var practiceEvent = practiceEndedEntity.practiceEndEvent;
            _analytics.TrainingCampEnd(practiceEvent.ElapsedTime, practiceEvent.TotalPoints, practiceEvent.BallsWithPoints, practiceEvent.BallsWithoutPoints);
            _analytics.ResetPracticeMemory();
        }

        foreach (var practiceExitEntity in _trainingExitGroup) {
            var practiceEvent = practiceExitEntity.practiceExitEvent;
            _analytics.TrainingCampInterruptedOnExit(practiceEvent.ElapsedTime, practiceEvent.TotalPoints, practiceEvent.BallsWithPoints, practiceEvent.BallsWithoutPoints);
            _analytics.ResetPracticeMemory();
        }

        // Each combination of local player, owned ball, hit-ball event and clock that passes the
        // owner check sends its own report, so extra clocks or hit events produce extra reports.
        foreach (var player in _localPlayerGroup) {
            foreach (var ball in _ballAfterStrokeGroup) {
                foreach (var practiceHit in _practiceHitGroup) {
                    foreach (var timer in _timerGroup) {
                        var timerComponent = timer.clock;

                        if (ball.owner.Id == player.player.Id) {
                            if (!ball.isLandInbounds) {
                                //no target hit event triggered
                                practiceHit.practiceHitBallEvent.BallPoints = 0;
                                practiceHit.practiceHitBallEvent.BallLandedInbounds = false;
                                practiceHit.isPracticeValidEvent = true;
                                SendHitBall(practiceHit.practiceHitBallEvent, timerComponent.Tick);
                            }
                            else {
                                // An in-bounds ball with no target hit event sends nothing and
                                // leaves the hit-ball event unmarked, so the event survives
                                // cleanup and is checked again next frame. Several hit events send
                                // one report each, and the last one's points remain on the event.
                                foreach (var hit in _hitEventGroup) {
                                    practiceHit.practiceHitBallEvent.BallPoints = hit.targetHitEvent.GetTotalPoints();
                                    practiceHit.practiceHitBallEvent.BallLandedInbounds = true;
                                    practiceHit.isPracticeValidEvent = true;
                                    SendHitBall(practiceHit.practiceHitBallEvent, timerComponent.Tick);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sends one hit report and one memory update per score keeper, using that keeper's score and
    /// ball counts; with no score keeper, nothing is sent.
    /// </summary>
    private void SendHitBall(PracticeHitBallEventComponent hitEvent, int clockTick) {
        foreach (var score in _scoreKeeperGroup) {
            var scoreComponent = score.practiceScore;
            _analytics.TrainingCampHitBall(
                hitEvent.BallSpeed,
                hitEvent.BallSpeedOut,
                hitEvent.Distance,
                hitEvent.BallHeight,
                hitEvent.PlayerPosition,
                hitEvent.BallLandingPosition,
                hitEvent.BallLandedInbounds,
                hitEvent.BallPoints);
            // elapsedTime is the clock tick converted to whole seconds: 500 ticks at
            // 0.02 give 10.
            _analytics.SetPracticeMemory(elapsedTime: (int)(clockTick * _gameContext.timeScale.unscaledFixedDeltaTime),
                totalPoints: scoreComponent.Score, ballsWithPoints: scoreComponent.BallsIn, ballsWithoutPoints: scoreComponent.BallsOut);
        }
    }
}
