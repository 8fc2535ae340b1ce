/*
 * Drives the character's Animator from gameplay code and tracks how fast the character moves.
 * Awake hashes every parameter name once. Start then reads event times from the "ServiceBouncing"
 * clip to build the BallOnServeAnimator, so the ball methods and SetPrepare need Start to have run
 * first. Update samples each frame's displacement into two five-slot ring buffers, and SetRunSpeed
 * and SetSideWalkSpeed average and normalize these before writing them to the Animator. Stroke and
 * serve flags are bool parameters that stay set until one of the reset methods clears them.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class CharacterVisual : MonoBehaviour
{
    [SerializeField]
    private Transform _ballTransform;

    [SerializeField]
    private Animator _animator;

    [SerializeField]
    private Transform _ballSlotOnHand;

    [SerializeField]
    private float _ballSlotOffset = 0.07f;

    [SerializeField]
    private Transform _headSpine;

    /// <summary>
    /// World-space distance moved between the two most recent Update calls, exposed through
    /// LastFramePositionDelta.
    /// </summary>
    private float _lastFramePositionDelta;

    /// <summary>
    /// Parameter ids are hashed in Awake with Animator.StringToHash, so the setters never hash
    /// strings per call.
    /// </summary>
    private int _movingId;
    private int _sideSteppingId;
    private int _runningId;
    private int _gaveUpId;
    private int _prepareId;
    private int _swingId;
    private int _optimalId;
    private int _farId;
    private int _superFarId;
    private int _weakId;
    private int _mediumId;
    private int _strongId;
    private int _closeToBodyId;
    private int _forehandGroundStrokeId;
    private int _backhandGroundStrokeId;
    private int _forehandVolleyId;
    private int _backhandVolleyId;
    private int _serveWalkId;
    private int _serveId;
    private int _smashForehandId;
    private int _smashBackhandId;
    private int _smashStepBackId;
    private int _startServeId;
    private int _serveBounceId;
    private int _resetId;
    private int _runSpeedId;
    private int _sideWalkSpeedId;
    private int _staminaId;

    /// <summary>
    /// Index of the layer named "Base Layer", used by CurrentOrNextStateIsTag.
    /// </summary>
    private int _baseLayerIndex;

    /// <summary>
    /// Every id this class writes with SetBool; ResetAnimatorParameters walks this list to clear
    /// them.
    /// </summary>
    private List<int> _boolParametersIds;

    private BallOnServeAnimator _ballOnServeAnimator;

    public float LastFramePositionDelta
    {
        get
        {
            return _lastFramePositionDelta;
        }
    }

    public Transform HeadSpine
    {
        get
        {
            return _headSpine;
        }
    }

    /// <summary>
    /// Projects each of the five buffered velocity samples onto right and averages them, so
    /// leftward motion gives a negative value. Dividing by the maximum speed maps the result
    /// roughly to -1..1; for example, five samples of (3,0,0) with right (1,0,0) and a max of 6
    /// give 0.5.
    /// </summary>
    public void SetSideWalkSpeed(float maxCurrentMovementSpeed, Vector3 right)
    {
        _animator.SetFloat(_sideWalkSpeedId, GetSideWalkMean(_lastSideWalkSpeedMemory, right)/ maxCurrentMovementSpeed);
    }

    /// <summary>
    /// Divides the mean of the five buffered speeds by the maximum. For example, 5, 5, 5, 5, 0 with
    /// a max of 8 gives 4 / 8 = 0.5, and speeds above the maximum produce values above 1.
    /// </summary>
    public void SetRunSpeed(float maxCurrentMovementSpeed)
    {
        _animator.SetFloat(_runSpeedId, GetMean(_lastSpeedMemory) / maxCurrentMovementSpeed);
    }

    public void SetStamina(float stamina)
    {
        _animator.SetFloat(_staminaId, stamina);
    }

    /// <summary>
    /// These setters write the flag straight to the Animator, and the matching getters read it back
    /// from the Animator rather than from a cached field.
    /// </summary>
    public void SetMoving(bool moving)
    {
        _animator.SetBool(_movingId, moving);
    }

    public void SetSideSteppig(bool sideStepping)
    {
        _animator.SetBool(_sideSteppingId, sideStepping);
    }

    public void SetRunning(bool running)
    {
        _animator.SetBool(_runningId, running);
    }

    public void SetGaveUp(bool gaveUp)
    {
        _animator.SetBool(_gaveUpId, gaveUp);
    }

    public bool GetGaveUp()
    {
        return _animator.GetBool(_gaveUpId);
    }

    public void SetServeWalk(bool serveWalk)
    {
        _animator.SetBool(_serveWalkId, serveWalk);
    }

    /// <summary>
    /// Besides setting the flag, this stops any ball-on-serve animation, so ResetStrokeParameters
    /// stops it too.
    /// </summary>
    public void SetPrepare(bool prepare)
    {
        _animator.SetBool(_prepareId, prepare);
        _ballOnServeAnimator.ForceStop();
    }

    public bool GetPrepare()
    {
        return _animator.GetBool(_prepareId);
    }

    public void SetSwing(bool swing)
    {
        _animator.SetBool(_swingId, swing);
    }

    public bool GetSwing()
    {
        return _animator.GetBool(_swingId);
    }

    public void SetOptimal(bool optimal)
    {
        _animator.SetBool(_optimalId, optimal);
    }

    public void SetFar(bool far)
    {
        _animator.SetBool(_farId, far);
    }

    public void SetSuperFar(bool superFar)
    {
        _animator.SetBool(_superFarId, superFar);
    }

    public void SetServeBounce(bool bounce)
    {
        _animator.SetBool(_serveBounceId, bounce);
    }

    /// <summary>
    /// The Trigger methods set bool parameters to true rather than firing Animator triggers, so
    /// each one stays true until a reset method clears it.
    /// </summary>
    public void TriggerWeak()
    {
        _animator.SetBool(_weakId, true);
    }

    public void TriggerMedium()
    {
        _animator.SetBool(_mediumId, true);
    }

    public void TriggerStrong()
    {
        _animator.SetBool(_strongId, true);
    }

    public void TriggerCloseToBody()
    {
        _animator.SetBool(_closeToBodyId, true);
    }

    /// <summary>
    /// StartServe is not among the flags ResetStrokeParameters clears; only ResetAnimatorParameters
    /// turns it off.
    /// </summary>
    public void TriggerStartServe()
    {
        _animator.SetBool(_startServeId, true);
    }

    public void TriggerForehandGroundStroke()
    {
        _animator.SetBool(_forehandGroundStrokeId, true);
    }

    public void TriggerBackhandGroundStroke()
    {
        _animator.SetBool(_backhandGroundStrokeId, true);
    }

    public void TriggerForehandVolley()
    {
        _animator.SetBool(_forehandVolleyId, true);
    }

    public void TriggerBackhandVolley()
    {
        _animator.SetBool(_backhandVolleyId, true);
    }

    public void TriggerSmashForehand()
    {
        _animator.SetBool(_smashForehandId, true);
    }

    public void TriggerSmashBackhand()
    {
        _animator.SetBool(_smashBackhandId, true);
    }

    public void TriggerSmashStepBack()
    {
        _animator.SetBool(_smashStepBackId, true);
    }

    public void TriggerServe()
    {
        _animator.SetBool(_serveId, true);
    }

    /// <summary>
    /// Reset is the only real Animator trigger here, and it stays set until a transition consumes
    /// it.
    /// </summary>
    public void TriggerReset()
    {
        _animator.SetTrigger(_resetId);
    }

    /// <summary>
    /// Clears the stroke phase, aim and stroke-type flags, but leaves the locomotion flags, GaveUp,
    /// ServeWalk, StartServe and ServeBounce as they are.
    /// </summary>
    public void ResetStrokeParameters()
    {
        SetPrepare(false);
        SetSwing(false);
        SetOptimal(false);
        SetFar(false);
        SetSuperFar(false);
        ResetStrokeTypeTriggers();
    }

    private void ResetStrokeTypeTriggers()
    {
        _animator.SetBool(_weakId, false);
        _animator.SetBool(_mediumId, false);
        _animator.SetBool(_strongId, false);
        _animator.SetBool(_closeToBodyId, false);
        _animator.SetBool(_forehandGroundStrokeId, false);
        _animator.SetBool(_backhandGroundStrokeId, false);
        _animator.SetBool(_forehandVolleyId, false);
        _animator.SetBool(_backhandVolleyId, false);
        _animator.SetBool(_serveId, false);
        _animator.SetBool(_smashForehandId, false);
        _animator.SetBool(_smashBackhandId, false);
        _animator.SetBool(_smashStepBackId, false);
    }

    /// <summary>
    /// Clears all 24 bool ids, fires Reset, zeroes both speed floats and stops the ball animation;
    /// Stamina keeps its last value.
    /// </summary>
    public void ResetAnimatorParameters()
    {
        for (int i = 0; i < _boolParametersIds.Count; i++)
        {
            _animator.SetBool(_boolParametersIds[i], false);
        }

        _animator.SetTrigger(_resetId);
        _animator.SetFloat(_runSpeedId, 0f);
        _animator.SetFloat(_sideWalkSpeedId, 0f);
        _ballOnServeAnimator.ForceStop();
    }

    /// <summary>
    /// The four ball methods forward to the BallOnServeAnimator built in Start. LeaveHand, Bounce
    /// and BackToHand share their names with the clip events whose times Start reads.
    /// </summary>
    public void AnimateBall(bool ballOnPlayersHand)
    {
        _ballOnServeAnimator.AnimateBall(ballOnPlayersHand);
    }

    public void LeaveHand()
    {
        _ballOnServeAnimator.LeaveHand();
    }

    public void Bounce()
    {
        _ballOnServeAnimator.Bounce();
    }

    public void BackToHand()
    {
        _ballOnServeAnimator.BackToHand();
    }

    /// <summary>
    /// Scales playback of every Animator layer: 0 freezes it and 1 is normal speed.
    /// </summary>
    public void SetAnimationSpeed(float speed)
    {
        _animator.speed = speed;
    }

    public void StrokeContactPoint()
    {
    }

    public void FreezeMoment()
    {
    }

    /// <summary>
    /// The hashes must exist before any setter runs, which is why they are computed in Awake rather
    /// than Start.
    /// </summary>
    private void Awake()
    {
        _movingId = Animator.StringToHash("Moving");
        _sideSteppingId = Animator.StringToHash("SideStepping");
        _runningId = Animator.StringToHash("Running");
        _gaveUpId = Animator.StringToHash("GaveUp");
        _prepareId = Animator.StringToHash("Prepare");
        _swingId = Animator.StringToHash("Swing");
        _optimalId = Animator.StringToHash("Optimal");
        _farId = Animator.StringToHash("Far");
        _superFarId = Animator.StringToHash("SuperFar");
        _weakId = Animator.StringToHash("Weak");
        _mediumId = Animator.StringToHash("Medium");
        _strongId = Animator.StringToHash("Strong");
        _closeToBodyId = Animator.StringToHash("CloseToBody");
        _forehandGroundStrokeId = Animator.StringToHash("ForehandGroundStroke");
        _backhandGroundStrokeId = Animator.StringToHash("BackhandGroundStroke");
        _forehandVolleyId = Animator.StringToHash("ForehandVolley");
        _backhandVolleyId = Animator.StringToHash("BackhandVolley");
        _serveId = Animator.StringToHash("Serve");
        _smashForehandId = Animator.StringToHash("SmashForehand");
        _smashBackhandId = Animator.StringToHash("SmashBackhand");
        _smashStepBackId = Animator.StringToHash("SmashStepBack");
        _serveWalkId = Animator.StringToHash("ServeWalk");
        _startServeId = Animator.StringToHash("StartServe");
        _serveBounceId = Animator.StringToHash("ServeBounce");
        _resetId = Animator.StringToHash("Reset");
        _runSpeedId= Animator.StringToHash("RunSpeed");
        _sideWalkSpeedId = Animator.StringToHash("SideWalkSpeed");
        _staminaId = Animator.StringToHash("Stamina");
        _boolParametersIds = new List<int>(23);
        _boolParametersIds.AddRange(new int[]
        {
            _movingId,
            _sideSteppingId,
            _runningId,
            _gaveUpId,
            _prepareId,
            _swingId,
            _optimalId,
            _farId,
            _superFarId,
            _serveWalkId,
            _weakId,
            _mediumId,
            _strongId,
            _closeToBodyId,
            _forehandGroundStrokeId,
            _backhandGroundStrokeId,
            _forehandVolleyId,
            _backhandVolleyId,
            _serveId,
            _smashForehandId,
            _smashBackhandId,
            _smashStepBackId,
            _startServeId,
            _serveBounceId
        });
        // GetLayerIndex returns -1 when no layer has this name.
        _baseLayerIndex = _animator.GetLayerIndex("Base Layer");

        // Five zero samples seed each buffer, so the means are defined from the first frame and
        // ramp up as real samples replace the zeros.
        _lastSpeedMemory = new List<float>(new float[] { 0f, 0f, 0f, 0f, 0f });
        _lastSideWalkSpeedMemory = new List<Vector3>(new Vector3[] { Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero });
    }

    private void Start()
    {
        // Down time is Bounce minus LeaveHand and up time is BackToHand minus Bounce; events at
        // 0.2, 0.5 and 0.9 s give 0.3 and 0.4. A missing clip or event yields null, and the time
        // lookups then throw.
        AnimationClip clip = FindClipByName("ServiceBouncing");
        _ballOnServeAnimator = new BallOnServeAnimator(this,
            _ballTransform,
            _ballSlotOnHand,
            _ballSlotOffset,
            GetBouncingDownAnimationTime(clip),
            GetBouncingUpAnimationTime(clip));
    }

    private List<float> _lastSpeedMemory;
    /// <summary>
    /// Shared write index for both buffers. It only increases and is taken modulo the buffer
    /// length, so slot k of each buffer comes from the same frame.
    /// </summary>
    private int _lastSpeedIndex;

    private void Update()
    {
        // Speed is distance over frame time; moving 0.1 units in 0.02 s stores 5 units per second.
        _lastFramePositionDelta = (transform.position - _lastPosition).magnitude;
        _lastSpeedMemory[_lastSpeedIndex % _lastSpeedMemory.Count] = _lastFramePositionDelta / Time.deltaTime;
        _lastSideWalkSpeedMemory[_lastSpeedIndex % _lastSideWalkSpeedMemory.Count] = (transform.position - _lastPosition) / Time.deltaTime;
        _lastSpeedIndex++;
        // This must come after both samples, because they measure from the previous position.
        _lastPosition = transform.position;
    }

    private float GetStrokeContactPointTime(AnimationClip clip)
    {
        return FindEventByName("StrokeContactPoint", clip).time - 0f;
    }

    private float GetBouncingDownAnimationTime(AnimationClip clip)
    {
        return FindEventByName("Bounce", clip).time - FindEventByName("LeaveHand", clip).time;
    }

    private float GetBouncingUpAnimationTime(AnimationClip clip)
    {
        return FindEventByName("BackToHand", clip).time - FindEventByName("Bounce", clip).time;
    }

    /// <summary>
    /// Scans every event and keeps the last one whose function name matches, returning null when
    /// none does.
    /// </summary>
    private AnimationEvent FindEventByName(string eventName, AnimationClip clip)
    {
        AnimationEvent animationEvent = null;

        for (int i = 0; i < clip.events.Length; i++)
        {
            if (clip.events[i].functionName.Equals(eventName))
            {
                animationEvent = clip.events[i];
            }
        }

        return animationEvent;
    }

    /// <summary>
    /// Uses the same last-match rule over the controller's clips, returning null when no clip has
    /// the name.
    /// </summary>
    private AnimationClip FindClipByName(string clipName)
    {
        AnimationClip animationClip = null;

        for (int i = 0; i < _animator.runtimeAnimatorController.animationClips.Length; i++)
        {
            if (_animator.runtimeAnimatorController.animationClips[i].name.Equals(clipName))
            {
                animationClip = _animator.runtimeAnimatorController.animationClips[i];
            }
        }

        return animationClip;
    }

    /// <summary>
    /// True when the base layer's current state, or the state it is transitioning into, carries the
    /// tag.
    /// </summary>
    private bool CurrentOrNextStateIsTag(string tag)
    {
        return _animator.GetCurrentAnimatorStateInfo(_baseLayerIndex).IsTag(tag) ||
            _animator.GetNextAnimatorStateInfo(_baseLayerIndex).IsTag(tag);
    }

    /// <summary>
    /// Sums the dot products, then divides by the count; the buffers created in Awake hold five
    /// entries, so the divisor is five.
    /// </summary>
    private float GetSideWalkMean(List<Vector3> list, Vector3 right)
    {
        float mean = 0f;

        for (int j = 0; j < list.Count; j++)
        {
            mean += Vector3.Dot(right, list[j]);
        }

        return mean / list.Count;
    }

    private float GetMean(List<float> list)
    {
        float mean = 0f;

        for (int j = 0; j < list.Count; j++)
        {
            mean += list[j];
        }

        return mean / list.Count;
    }
}
