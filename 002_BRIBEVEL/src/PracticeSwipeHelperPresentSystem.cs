/*
 * Shows, places and hides the swipe-to-serve indicator. Each Execute first reveals indicators that
 * have become Expired, sizing their display time from the animation length and speed. It then
 * re-places every visible indicator, then counts its remaining ticks down and hides it at zero.
 * Because of this order, an indicator shown this frame is placed twice and counted down once.
 * Placement needs a contacted ball, a gameplay camera, a practice and a player; if any is missing,
 * the transform stays where it was.
 */
using Entitas;
using UnityEngine;

/// <summary>
/// Update the swipe to serve indicator's transform
/// </summary>
public class PracticeSwipeHelperPresentSystem : IExecuteSystem
{
    private readonly int _beginDelayTicks;
    private readonly int _swipeToServeAnimationTicks;
    private IGroup<GameEntity> _cameraGroup;
    private IGroup<GameEntity> _triggerViewGroup;
    private IGroup<GameEntity> _animatingViewGroup;
    private IGroup<GameEntity> _playerGroup;
    private IGroup<GameEntity> _ballGroup;
    private IGroup<GameEntity> _practiceGroup;
    private const int _noStrokeStreak = 2;
    private const int _targetMissStreak = 3;

    public PracticeSwipeHelperPresentSystem(GameContext gameContext)
    {
        _beginDelayTicks = Mathf.RoundToInt(0.6f / gameContext.timeScale.unscaledFixedDeltaTime);
        // Animation length in fixed ticks; with a 0.02 s step this is round(0.833 / 0.02) = 42.
        _swipeToServeAnimationTicks =
            Mathf.RoundToInt(0.833f / gameContext.timeScale.unscaledFixedDeltaTime);

        _triggerViewGroup = gameContext.GetGroup(
            GameMatcher.AllOf(
                GameMatcher.Expired,
                GameMatcher.SwipeToServeVisual
            )
        );

        _animatingViewGroup = gameContext.GetGroup(
            GameMatcher.AllOf(
                GameMatcher.SwipeToServeVisual,
                GameMatcher.Visible
            )
        );

        _playerGroup = gameContext.GetGroup(GameMatcher.Player);

        _ballGroup = gameContext.GetGroup(
            GameMatcher.AllOf(
                GameMatcher.Ball,
                GameMatcher.FlightState,
                GameMatcher.StrokeContact
            )
        );

        _cameraGroup = gameContext.GetGroup(GameMatcher.GameplayCamera);

        _practiceGroup = gameContext.GetGroup(GameMatcher.PracticeScore);
    }

    public void Execute()
    {
        Show();
        SetTransform();
        Hide();
    }

    private void Show()
    {
        // A snapshot array is needed because clearing Expired below drops the entity from this
        // group mid-loop.
        foreach (var entity in _triggerViewGroup.GetEntities())
        {
            SetPositionAndRotation(entity.swipeToServeVisual.transform);
            
            if (ShouldChangeSwipeHelperColor())
            {
                entity.swipeToServeVisual.Visual.SetColorToStrongShot();
            }

            float animatorSpeedMultiplier = GetAnimatorSpeedMultiplier();

            entity.swipeToServeVisual.Visual.SetAnimationSpeed(animatorSpeedMultiplier);
            // A faster animation shortens the display time. Example: 42 ticks at multiplier 1.5
            // give round(42 / 1.5) = 28 ticks; at multiplier 1 they stay 42.
            entity.swipeToServeVisual.TicksRemaining =
                Mathf.RoundToInt(_swipeToServeAnimationTicks / animatorSpeedMultiplier);
            entity.swipeToServeVisual.SetActive(true);
            entity.isVisible = true;
            // Setting Visible and clearing Expired moves the entity out of the trigger group and
            // into the animating group.
            entity.isExpired = false;
        }
    }

    private void SetTransform()
    {
        foreach (var entity in _animatingViewGroup)
        {
            SetPositionAndRotation(entity.swipeToServeVisual.transform);
        }
    }

    private void Hide()
    {
        // This is a snapshot again, since clearing Visible removes the entity from the group being
        // looped over.
        foreach (var entity in _animatingViewGroup.GetEntities())
        {
            entity.swipeToServeVisual.TicksRemaining--;
            if (entity.swipeToServeVisual.TicksRemaining <= 0)
            {
                entity.swipeToServeVisual.TicksRemaining = 0;
                entity.swipeToServeVisual.SetActive(false);
                entity.isVisible = false;
            }
        }
    }

    /// <summary>
    /// Returns true when any practice scores on strong strokes, but only if at least one player
    /// exists, because the check sits inside the player loop.
    /// </summary>
    private bool ShouldChangeSwipeHelperColor()
    {
        var value = false;

        foreach(var gamePlay in _practiceGroup)
        {
            foreach (var player in _playerGroup)
            {
                if (gamePlay.isPracticeScoreOnStrongStroke)
                {
                    value = true;
                }
            }
        }

        return value;
    }

    private void SetPositionAndRotation(Transform transform)
    {
        foreach (var ball in _ballGroup)
        {
            foreach (var cameraEntity in _cameraGroup)
            {
                foreach (var gamePlay in _practiceGroup)
                {
                    foreach (var player in _playerGroup)
                    {
                        // The default spot is halfway between the first-bounce landing point and
                        // the stroke point, flattened to the ground. A strong-stroke practice with
                        // a swipe-regions player uses a fixed screen spot instead.
                        var swipeToServePosition = GetAverageAnchorPosition(ball);

                        if (gamePlay.isPracticeScoreOnStrongStroke && player.isSwipeRegions)
                        {
                            swipeToServePosition = GetRegionsFastPosition(cameraEntity.gameplayCamera.Camera);
                        }

                        // Dropping the camera forward's y leaves a level direction, so the
                        // indicator turns only about the vertical axis.
                        Vector3 swipeToServeRotation = cameraEntity.gameplayCamera.Camera.transform.forward;
                        swipeToServeRotation.y = 0f;

                        transform.position = swipeToServePosition;
                        transform.rotation = Quaternion.LookRotation(swipeToServeRotation);
                    }
                }
            }
        }
    }

    float GetAnimatorSpeedMultiplier()
    {
        var value = 1f;

        foreach (var gamePlayEvent in _practiceGroup)
        {
            foreach (var player in _playerGroup)
            {
                if (gamePlayEvent.isPracticeScoreOnStrongStroke && player.isSwipeTime)
                {
                    value = 1.5f;
                }
            }
        }

        return value;
    }

    Vector3 GetAverageAnchorPosition(GameEntity ballEntity)
    {
        var trajectory = ballEntity.flightState.Trajectory();
        Vector3 position = 0.5f * trajectory.PositionAtTime(trajectory.TimeTillNthBounce(1))
                           + 0.5f * ballEntity.strokeContact.StrokePoint;
        position.y = 0;

        return position;
    }

    Vector3 GetRegionsFastPosition(Camera camera)
    {
        var position = Vector3.zero;

        var floorPlane = new Plane(Vector3.up, Vector3.zero);
        // Screen coordinates start at the bottom left, so this point is at the horizontal centre,
        // one tenth of the way up. Example: on a 1920 by 1080 screen the point is (960, 108).
        var screenRay = camera.ScreenPointToRay(new Vector3(0.5f * Screen.width, 0.1f * Screen.height, 0));
        
        var distance = 0f;
        // If the ray misses the ground plane, for instance when it points away from it, the origin
        // is returned.
        if (floorPlane.Raycast(screenRay, out distance))
        {
            position = screenRay.GetPoint(distance);
            position.y = 0;
        }

        return position;
    }
}
