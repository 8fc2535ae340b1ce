/*
 * Animates a serve ball held in a player's hand and its bounces before the serve, using a
 * coroutine run on a borrowed MonoBehaviour. AnimateBall starts the coroutine when the hand flag
 * turns true and clears the flag when it turns false. While the ball is held, the coroutine snaps
 * it to a point just below the hand slot. LeaveHand and Bounce swap in height interpolations that
 * go down to near the floor and back up, while the other axes ease toward the hand; BackToHand
 * drops them. ForceStop hides the ball and stops every coroutine on the host.
 */
using System.Collections;
using UnityEngine;

public class BallOnServeAnimator
{
    private readonly MonoBehaviour _monoBehaviour;
    private readonly Transform _ballTransform;
    private readonly Transform _ballSlotOnHand;
    /// <summary>
    /// This initializer value is always overwritten by the constructor's argument.
    /// </summary>
    private readonly float _ballSlotOffset = 0.07f;

    /// <summary>
    /// Null while the ball rests on the hand; non-null during a leave-hand or bounce motion.
    /// </summary>
    private BallAnimatedHeight _bounceAnimationState;
    private bool _ballOnPlayersHand;
    private float _goingDownTime;
    private float _goingUpTime;

    private Vector3 BallOnPlayerHandPosition
    {
        // Offsets the point from the slot against its up axis; e.g. a slot at y=1.2 with offset
        // 0.07 and up pointing straight up gives y=1.13.
        get { return _ballSlotOnHand.position - _ballSlotOnHand.up * _ballSlotOffset; }
    }

    private class BallAnimatedHeight
    {
        public float _startTime;
        public float _targetDeltaTime;
        public float _initialheight;
        public float _targetHeight;

        /// <summary>
        /// Static, so this value is shared by every animator instance; LeaveHand overwrites it with
        /// the current hand height.
        /// </summary>
        public static float HeightOnLeaveHand = 1;
        public static float HeightOnFloorBounce = 0.05f;

        public BallAnimatedHeight(float startTime, float targetDeltaTime, float initialheight, float targetHeight)
        {
            _startTime = startTime;
            _targetDeltaTime = targetDeltaTime;
            _initialheight = initialheight;
            _targetHeight = targetHeight;
        }

        public float BallHeightWhenBouncing()
        {
            // t is the fraction of the phase that has elapsed, and Mathf.Lerp clamps it to [0,1],
            // so the height holds at the target once the phase ends; e.g. 0.3 s into a 0.6 s phase
            // gives the midpoint.
            var t = (Time.time - _startTime) / _targetDeltaTime;
            return Mathf.Lerp(_initialheight, _targetHeight, t);
        }
    }

    public BallOnServeAnimator(
        MonoBehaviour monoBehaviour,
        Transform ballTransform,
        Transform ballSlotOnHand,
        float ballSlotOffset,
        float goingDownTime,
        float goingUpTime
    )
    {
        _monoBehaviour = monoBehaviour;
        _ballTransform = ballTransform;
        _ballSlotOnHand = ballSlotOnHand;
        _ballSlotOffset = ballSlotOffset;
        _goingDownTime = goingDownTime;
        _goingUpTime = goingUpTime;
    }

    public void AnimateBall(bool ballOnPlayersHand)
    {
        // Only the false-to-true transition starts a coroutine, so calling this repeatedly with
        // true does not stack coroutines.
        if (ballOnPlayersHand && !_ballOnPlayersHand)
        {
            _ballOnPlayersHand = true;
            _bounceAnimationState = null;
            _monoBehaviour.StartCoroutine(AnimateBallCoroutine());
        }
        else if (!ballOnPlayersHand && _ballOnPlayersHand)
        {
            // Once the flag is cleared, the coroutine continues only while a bounce state exists
            // and the ball is not back on the slot.
            _ballOnPlayersHand = false;
        }
    }

    public void ForceStop()
    {
        _ballOnPlayersHand = false;
        _bounceAnimationState = null;
        _ballTransform.gameObject.SetActive(false);
        _monoBehaviour.StopAllCoroutines();
    }

    private IEnumerator AnimateBallCoroutine()
    {
        _ballTransform.gameObject.SetActive(true);
        // After leaving the hand, it keeps running until the ball is placed back on the slot,
        // or is approximately there (Vector3 equality).
        while (_ballOnPlayersHand || (_bounceAnimationState != null && BallOnPlayerHandPosition != _ballTransform.position))
        {
            var targetPosition = BallOnPlayerHandPosition;
            if (_bounceAnimationState != null)
            {
                // Each frame moves the 2D-projected position 20% of the remaining way toward the
                // hand point, so the ball converges gradually; the y value is then replaced by the
                // bounce height.
                targetPosition = Vector2.Lerp(_ballTransform.position.To2d(), BallOnPlayerHandPosition.To2d(), 0.2f).To3d();
                targetPosition.y = _bounceAnimationState.BallHeightWhenBouncing();
            }
            _ballTransform.position = targetPosition;
            yield return null;
        }
        // Resetting the state here means a later AnimateBall(true) starts from the held pose.
        _bounceAnimationState = null;
        _ballTransform.gameObject.SetActive(false);
    }

    public void LeaveHand()
    {
        // Records the hand height at release so that Bounce rises back to the same height.
        BallAnimatedHeight.HeightOnLeaveHand = BallOnPlayerHandPosition.y;
        _bounceAnimationState = new BallAnimatedHeight(Time.time, _goingDownTime, BallAnimatedHeight.HeightOnLeaveHand, BallAnimatedHeight.HeightOnFloorBounce);
    }

    public void Bounce()
    {
        // The upward phase lasts goingUpTime plus 0.06 s.
        _bounceAnimationState = new BallAnimatedHeight(Time.time, _goingUpTime + 60.0f / 1000.0f, BallAnimatedHeight.HeightOnFloorBounce, BallAnimatedHeight.HeightOnLeaveHand);
    }

    public void BackToHand()
    {
        _bounceAnimationState = null;
    }

    public void FreezeMoment()
    {
        
    }
}
