/*
 * Tracks where a tennis point stands, from serve through faults, reviews and intermissions, as an
 * automaton of thirteen numbered states. Ball events come from an IStrokeDFA: its CleanBallLand,
 * Fault, Let and Point events are handled here and fed in as inputs. Review and intermission
 * progress is fed in through the public On methods. After each input, the state the machine
 * reaches decides which of its own events it raises, such as Fault, LosePoint, Point or
 * SecondServe.
 */
using System;
using System.Collections.Generic;

public class RallyDFA : IRallyDFA
{
    /// <summary>
    /// Several states share a StateName, namely the two Point states and the three OfficialReview
    /// and Intermission states, so code that must tell them apart compares the state numbers below.
    /// </summary>
    public enum StateName { Initial, FirstServe, FirstServeFault, SecondServe, WaitStrokeDFA, Point, OfficialReview, Intermission }
    
    public enum InputName { Epsilon, Let, Fault, CleanLand, Point, ReviewNecessary, ReviewUnnecessary, ReviewEnded, IntermissionEnded }
    
    /// <summary>
    /// Each number equals the state's index in _states because the constructor adds the states in
    /// this order; OnStartPoint relies on index 0 being Initial.
    /// </summary>
    const int INITIAL_STATE_NUMBER = 0;
    const int FIRST_SERVE_STATE_NUMBER = 1;
    const int FIRST_SERVE_FAULT_STATE_NUMBER = 2;
    const int FIRST_SERVE_OFFICIAL_REVIEW_STATE_NUMBER = 3;
    const int FISRT_SERVE_INTERMISSION_STATE_NUMBER = 4;
    const int SECOND_SERVE_STATE_NUMBER = 5;
    const int DOUBLE_FAULT_POINT_STATE_NUMBER = 6;
    const int DOUBLE_FAULT_OFFICIAL_REVIEW_STATE_NUMBER = 7;
    const int DOUBLE_FAULT_INTERMISSION_STATE_NUMBER = 8;
    const int WAIT_STROKEDFA_STATE_NUMBER = 9;
    const int RALLY_POINT_STATE_NUMBER = 10;
    const int RALLY_OFFICIAL_REVIEW_STATE_NUMBER = 11;
    const int RALLY_INTERMISSION_STATE_NUMBER = 12;

    /// <summary>
    /// Server of the current point; OnDidntServe charges its fault to this id.
    /// </summary>
    private short _lastServerId;
    private State<StateName, InputName> _current;
    private List<State<StateName, InputName>> _states;
    private IStrokeDFA _strokeDFA;

    /// <summary>
    /// The setter looks the state up by number, so an unknown number leaves _current null and later
    /// reads throw; Copy uses it to move a new machine to the same state.
    /// </summary>
    public int CurrentState
    {
        get { return _current.StateNumber; }
        set { _current = _states.Find(s => value == s.StateNumber); }
    }

    public short ServerId
    {
        set { _lastServerId = value; }
        get { return _lastServerId; }
    }
        
    /// <summary>
    /// Initial, FirstServe and SecondServe count as serve states; IsRallyRunning is true in these
    /// three and in WaitStrokeDFA.
    /// </summary>
    public bool IsServeState { get { return _current.StateName == StateName.Initial || _current.StateName == StateName.FirstServe || _current.StateName == StateName.SecondServe; } }
    public bool IsSecondServeState { get { return _current.StateName == StateName.SecondServe; } }
  
    public bool IsRallyRunning { get { return _current.StateName != StateName.FirstServeFault 
                                        && _current.StateName != StateName.Point 
                                        && _current.StateName != StateName.OfficialReview
                                        && _current.StateName != StateName.Intermission; } }
    
    /// <summary>
    /// Numbers 2 to 8 span the first-serve-fault branch through the double-fault intermission, so
    /// SecondServe (5) also counts, since a first fault has already happened by then.
    /// </summary>
    public bool HasServeFault { get { return 2 <= _current.StateNumber && _current.StateNumber <= 8; } }
    /// <summary>
    /// Same test as BallAlreadyBouncedAfterServe: true from WaitStrokeDFA (9) onward, which is
    /// reachable only through CleanLand from a serve state.
    /// </summary>
    public bool HasServeAlreadyHappened { get { return _current.StateNumber >= WAIT_STROKEDFA_STATE_NUMBER; } }
    
    public RallyDFA(short serverId, IStrokeDFA strokeDFA) 
    {
        // Capacity 13 matches the number of states added below.
        _states = new List<State<StateName, InputName>>(13);
        
        State<StateName,InputName> initialState                 = new State<StateName, InputName>(StateName.Initial, INITIAL_STATE_NUMBER);
        State<StateName,InputName> firstServeState              = new State<StateName, InputName>(StateName.FirstServe, FIRST_SERVE_STATE_NUMBER);
        State<StateName,InputName> firstServeFaultState         = new State<StateName, InputName>(StateName.FirstServeFault, FIRST_SERVE_FAULT_STATE_NUMBER);
        State<StateName,InputName> firstServeOfficialReviewState= new State<StateName, InputName>(StateName.OfficialReview, FIRST_SERVE_OFFICIAL_REVIEW_STATE_NUMBER);
        State<StateName,InputName> firstServeIntermissionState  = new State<StateName, InputName>(StateName.Intermission, FISRT_SERVE_INTERMISSION_STATE_NUMBER);
        State<StateName,InputName> secondServeState             = new State<StateName, InputName>(StateName.SecondServe, SECOND_SERVE_STATE_NUMBER);
        State<StateName,InputName> doubleFaultPointState        = new State<StateName, InputName>(StateName.Point, DOUBLE_FAULT_POINT_STATE_NUMBER);
        State<StateName,InputName> doubleFaultReviewState       = new State<StateName, InputName>(StateName.OfficialReview, DOUBLE_FAULT_OFFICIAL_REVIEW_STATE_NUMBER);
        State<StateName,InputName> doubleFaultIntermissionState = new State<StateName, InputName>(StateName.Intermission, DOUBLE_FAULT_INTERMISSION_STATE_NUMBER);        
        State<StateName, InputName> waitStrokeDFAState = new State<StateName, InputName>(StateName.WaitStrokeDFA, WAIT_STROKEDFA_STATE_NUMBER);
        State<StateName,InputName> rallyPointState              = new State<StateName, InputName>(StateName.Point, RALLY_POINT_STATE_NUMBER);
        State<StateName,InputName> rallyReviewState             = new State<StateName,InputName> (StateName.OfficialReview, RALLY_OFFICIAL_REVIEW_STATE_NUMBER);
        State<StateName,InputName> rallyIntermissionState       = new State<StateName, InputName>(StateName.Intermission, RALLY_INTERMISSION_STATE_NUMBER);
        
        // Only Initial defines an Epsilon transition, and it leads to FirstServe.
        initialState.AddTransition(InputName.Epsilon, firstServeState);

        // A let replays the same serve, so each serve state loops to itself on Let.
        firstServeState.AddTransition(InputName.Let, firstServeState);
        firstServeState.AddTransition(InputName.Fault, firstServeFaultState);
        firstServeState.AddTransition(InputName.CleanLand, waitStrokeDFAState);

        firstServeFaultState.AddTransition(InputName.ReviewNecessary, firstServeOfficialReviewState);
        firstServeFaultState.AddTransition(InputName.ReviewUnnecessary, firstServeIntermissionState);

        firstServeOfficialReviewState.AddTransition(InputName.ReviewEnded, firstServeIntermissionState);

        // Ending the first-serve intermission leads to the second serve; no transition returns to
        // FirstServe within the same point.
        firstServeIntermissionState.AddTransition(InputName.IntermissionEnded, secondServeState);

        secondServeState.AddTransition(InputName.Let, secondServeState);
        // A second-serve fault goes straight to a Point state, from which review and intermission
        // follow as they do after a rally point.
        secondServeState.AddTransition(InputName.Fault, doubleFaultPointState);
        secondServeState.AddTransition(InputName.CleanLand, waitStrokeDFAState);
        
        doubleFaultPointState.AddTransition(InputName.ReviewNecessary, doubleFaultReviewState);
        doubleFaultPointState.AddTransition(InputName.ReviewUnnecessary, doubleFaultIntermissionState);
        
        doubleFaultReviewState.AddTransition(InputName.ReviewEnded, doubleFaultIntermissionState);
        
        // The end-of-point intermissions loop to themselves, so the next point begins only through
        // OnStartPoint.
        doubleFaultIntermissionState.AddTransition(InputName.IntermissionEnded, doubleFaultIntermissionState);

        waitStrokeDFAState.AddTransition(InputName.Point, rallyPointState);
        // During a rally, Point and Fault from the stroke DFA reach the same state, and
        // OnStrokeDFAPoint and OnFault then raise Point or LosePoint respectively.
        waitStrokeDFAState.AddTransition(InputName.Fault, rallyPointState);
        waitStrokeDFAState.AddTransition(InputName.CleanLand, waitStrokeDFAState);
        
        rallyPointState.AddTransition(InputName.ReviewUnnecessary, rallyIntermissionState);
        rallyPointState.AddTransition(InputName.ReviewNecessary, rallyReviewState);

        rallyReviewState.AddTransition(InputName.ReviewEnded, rallyIntermissionState);
        
        rallyIntermissionState.AddTransition(InputName.IntermissionEnded, rallyIntermissionState);

        _states.Add(initialState);
        _states.Add(firstServeState);
        _states.Add(firstServeFaultState);
        _states.Add(firstServeOfficialReviewState);
        _states.Add(firstServeIntermissionState);
        _states.Add(secondServeState);
        _states.Add(doubleFaultPointState);
        _states.Add(doubleFaultReviewState);
        _states.Add(doubleFaultIntermissionState);
        _states.Add(waitStrokeDFAState);
        _states.Add(rallyPointState);
        _states.Add(rallyReviewState);
        _states.Add(rallyIntermissionState);
        

        _lastServerId = serverId;
        
        _current = initialState;
        // Leaves the new machine in FirstServe, as OnStartPoint does, but without raising
        // FirstServe.
        _current = _current.CheckEpsilonTransition(InputName.Epsilon);
        
        _strokeDFA = strokeDFA;
        // Handlers are attached last, once the machine is already in its first serve state.
        RegisterStrokeCallbacks();

    }
    
    /// <summary>
    /// Removes the handlers that the constructor added to the stroke DFA.
    /// </summary>
    ~RallyDFA()
    {
        DeregisterStrokeCallbacks();
    }

    // Official DFA Interface
    
    public IRallyDFA Copy()
    {
        // The copy gets a copied stroke DFA, the same server id and the same state number, but
        // none of this instance's event subscribers.
        return new RallyDFA(_lastServerId, _strokeDFA.Copy()) { CurrentState = CurrentState };
    }

    public bool BallAlreadyBouncedAfterServe() { return _current.StateNumber >= WAIT_STROKEDFA_STATE_NUMBER; }

    private void RegisterStrokeCallbacks()
    {
        _strokeDFA.CleanBallLand    += OnStrokeDFACleanLand;
        _strokeDFA.Fault            += OnStrokeDFAFault;
        _strokeDFA.Let              += OnStrokeDFALet;
        _strokeDFA.Point            += OnStrokeDFAPoint;
    }
    
    private void DeregisterStrokeCallbacks()
    {
        _strokeDFA.CleanBallLand    -= OnStrokeDFACleanLand;
        _strokeDFA.Fault            -= OnStrokeDFAFault;
        _strokeDFA.Let              -= OnStrokeDFALet;
        _strokeDFA.Point            -= OnStrokeDFAPoint;
    }
    
    public event Action Let;
    public event Action Fault;
    public event Action FirstServe;
    public event Action SecondServe;
    public event Action<short> Point;
    public event Action<short> LosePoint;
    public event Action RallyStart;


    /// <summary>
    /// Resets the stroke DFA, then restarts at _states[0], which the epsilon check moves to
    /// FirstServe; FirstServe is raised last, so listeners see the new server and state.
    /// </summary>
    public void OnStartPoint(short serverId)
    {
        _strokeDFA.ResetDFA();
        
        _lastServerId = serverId;
        _current = _states[0];
        _current = _current.CheckEpsilonTransition(InputName.Epsilon);
        
        if (FirstServe != null)
            FirstServe();
    }

    /// <summary>
    /// From the first-serve intermission this moves to SecondServe, resets the stroke DFA and
    /// raises SecondServe. In the two end-of-point intermissions it stays put and raises
    /// RallyStart. Example: a first-serve fault with no review goes from FirstServeFault (2) to
    /// Intermission (4), and this call then moves it to SecondServe (5).
    /// </summary>
    public void OnIntermissionEnded()
    {
        _current = _current.InsertInput(InputName.IntermissionEnded);

        if (_current.StateNumber == SECOND_SERVE_STATE_NUMBER)
        {
            _strokeDFA.ResetDFA();

            if (SecondServe != null)
                SecondServe();
        }

        if (_current.StateNumber == DOUBLE_FAULT_INTERMISSION_STATE_NUMBER ||
            _current.StateNumber == RALLY_INTERMISSION_STATE_NUMBER)
        {
            if (RallyStart != null)
                RallyStart();
        }

        _current = _current.CheckEpsilonTransition(InputName.Epsilon);
    }
    /// <summary>
    /// The review inputs raise no events; they only move between the Fault or Point states,
    /// OfficialReview and Intermission.
    /// </summary>
    public void OnReviewEnded()
    {
        _current = _current.InsertInput(InputName.ReviewEnded);
    }

    public void OnOfficialReviewNecessary()
    {
        _current = _current.InsertInput(InputName.ReviewNecessary);
    }

    public void OnOfficialReviewUnnecessary()
    {
        _current = _current.InsertInput(InputName.ReviewUnnecessary);
    }

    /// <summary>
    /// Counts as a fault by the stored server, so on a first serve it raises Fault and on a second
    /// serve it raises LosePoint with that server's id.
    /// </summary>
    public void OnDidntServe()
    {
        OnFault(_lastServerId);
    }
    
    
    private void OnStrokeDFAFault(short strokerId)
    {
        OnFault(strokerId);
    }
    
    /// <summary>
    /// Let is raised only if the input leaves the machine in FirstServe or SecondServe, that is,
    /// only for a let that replays a serve.
    /// </summary>
    private void OnStrokeDFALet()
    {
        _current = _current.InsertInput(InputName.Let);

        if (_current.StateNumber == FIRST_SERVE_STATE_NUMBER || _current.StateNumber == SECOND_SERVE_STATE_NUMBER)
        {
            if (Let != null)
                Let();
        }
        
        _current = _current.CheckEpsilonTransition(InputName.Epsilon);
    }
   
    
    private void OnStrokeDFAPoint(short strokerId)
    {
        _current = _current.InsertInput(InputName.Point);
                
        // Point carries the stroker's id; for example, a Point input in WaitStrokeDFA (9) reaches
        // RallyPoint (10) and raises it.
        if (_current.StateNumber == RALLY_POINT_STATE_NUMBER || _current.StateNumber == DOUBLE_FAULT_POINT_STATE_NUMBER)
        {
            if (Point != null)
                Point(strokerId);
        }
        
        _current = _current.CheckEpsilonTransition(InputName.Epsilon);
    }

    private void OnStrokeDFACleanLand()
    {
        _current = _current.InsertInput(InputName.CleanLand);
        _current = _current.CheckEpsilonTransition(InputName.Epsilon);
    }
    
    /// <summary>
    /// One Fault input is read by where it lands: FirstServeFault (2) raises Fault with no id,
    /// while DoubleFaultPoint (6) or RallyPoint (10) raises LosePoint for faultingId.
    /// </summary>
    private void OnFault(short faultingId)
    {
        _current = _current.InsertInput(InputName.Fault);

        if (_current.StateNumber == FIRST_SERVE_FAULT_STATE_NUMBER)
        {
            if (Fault != null)
                Fault();
        }

        if (_current.StateNumber == DOUBLE_FAULT_POINT_STATE_NUMBER || _current.StateNumber == RALLY_POINT_STATE_NUMBER)
        {
            if (LosePoint != null)
                LosePoint(faultingId);
        }

        _current = _current.CheckEpsilonTransition(InputName.Epsilon);
    }
}
