/*
 * Tracks one rally as a finite automaton of nine numbered states and turns stroke, net and landing
 * inputs into fault, let, point and bounce events. Each On... method feeds one input to the
 * current state, fires events based on the state reached, then follows an epsilon transition if
 * one exists. An input the current state cannot accept throws. States 3, 5 and 8 have no outgoing
 * transitions, so ResetDFA must be called before the next rally.
 */
using System;
using System.Collections.Generic;
using FastTouch.Core;
using Object = UnityEngine.Object;

public class StrokeDFA : IStrokeDFA {

  private short _lastStrokerId;

  public short LastStrokerId { set => _lastStrokerId = value; get => _lastStrokerId; }

  /// <summary>
  /// Compares state numbers with StateName ordinals, so it is true for states 3 to 8, including the
  /// Flight states 4 and 7.
  /// </summary>
  public bool BallBounced => _current.StateNumber != (int) StateName.Initial && _current.StateNumber != (int) StateName.Empty &&
                             _current.StateNumber != (int) StateName.Flight;
  /// <summary>
  /// Setting a number outside 0–8 makes List.Find return a default State whose Transitions is null.
  /// </summary>
  public int CurrentState { get => _current.StateNumber; set => _current = _states.Find(s => value == s.StateNumber); }

  public event Action<short> Fault;
  public event Action<short> Point;
  public event Action Let;
  public event Action CleanBallLand;
  public event Action StrokeFirstBounce;


  public enum StateName {
    Initial,
    Empty,
    Flight,
    Let,
    Fault,
    Point
  }

  public enum InputName {
    Stroke,
    Epsilon,
    NetHit,
    LandInBounds,
    LandOutOfBounds
  }
  
  private State<StateName, InputName> _current;
  private List<State<StateName, InputName>> _states;

  public StrokeDFA() {
    _states = new List<State<StateName, InputName>>(9);

    var state0 = new State<StateName, InputName>(StateName.Initial, 0);
    var state1 = new State<StateName, InputName>(StateName.Empty, 1);
    var state2 = new State<StateName, InputName>(StateName.Flight, 2);
    var state3 = new State<StateName, InputName>(StateName.Fault, 3);

    var state4 = new State<StateName, InputName>(StateName.Flight, 4);
    var state5 = new State<StateName, InputName>(StateName.Fault, 5);
    var state6 = new State<StateName, InputName>(StateName.Let, 6);
    var state7 = new State<StateName, InputName>(StateName.Flight, 7);
    var state8 = new State<StateName, InputName>(StateName.Point, 8);

    // Rally path: 0 goes by Stroke to 1 and by epsilon to flight state 2. From 2, an in-bounds
    // landing reaches 7, while a net hit reaches 4 and an in-bounds landing then gives the let
    // state 6, which moves by epsilon to 7. From 7, a second landing reaches point state 8.
    state0.AddTransition(InputName.Stroke, state1);

    state1.AddTransition(InputName.Epsilon, state2);

    state2.AddTransition(InputName.Stroke, state1);
    state2.AddTransition(InputName.LandOutOfBounds, state3);
    state2.AddTransition(InputName.NetHit, state4);
    state2.AddTransition(InputName.LandInBounds, state7);

    state4.AddTransition(InputName.LandOutOfBounds, state5);
    state4.AddTransition(InputName.LandInBounds, state6);

    state6.AddTransition(InputName.Epsilon, state7);

    state7.AddTransition(InputName.Stroke, state1);
    state7.AddTransition(InputName.LandInBounds, state8);
    state7.AddTransition(InputName.LandOutOfBounds, state8);

    _states.Add(state0);
    _states.Add(state1);
    _states.Add(state2);
    _states.Add(state3);
    _states.Add(state4);
    _states.Add(state5);
    _states.Add(state6);
    _states.Add(state7);
    _states.Add(state8);


    _lastStrokerId = -1;
    _current = state0;
    _current = _current.CheckEpsilonTransition(InputName.Epsilon);
  }

  public IStrokeDFA Copy() {
    // Only the state number carries over; the last stroker id restarts at -1 and no event handlers
    // are copied.
    return new StrokeDFA {CurrentState = this.CurrentState};
  }

  public void ResetDFA() {
    _lastStrokerId = -1;
    _current = _states[0];
  }

  public bool isFlying() {
    return _current.StateName == StateName.Flight;
  }

  public void OnStroke(short strokerId) {
    _current = _current.InsertInput(InputName.Stroke);
    _lastStrokerId = strokerId;
    // Moves from Empty straight into Flight, so after any stroke the state is 2.
    _current = _current.CheckEpsilonTransition(InputName.Epsilon);
  }

  public void OnNetHit() {
    _current = _current.InsertInput(InputName.NetHit);
    _current = _current.CheckEpsilonTransition(InputName.Epsilon);
  }

  public void OnBallLandedInBounds() {
    _current = _current.InsertInput(InputName.LandInBounds);

    // Events are checked before the epsilon step. Otherwise state 6 would already have become 7
    // and the let would go unreported.
    if (_current.StateNumber == 7) CleanBallLand?.Invoke();
    if (_current.StateNumber == 6) Let?.Invoke();

    // A second in-bounds landing from state 7 awards the point to the last stroker.
    if (_current.StateName == StateName.Point) Point?.Invoke(_lastStrokerId);

    if (_current.StateNumber == 6 || _current.StateNumber == 7)
      StrokeFirstBounce?.Invoke();
    _current = _current.CheckEpsilonTransition(InputName.Epsilon);
  }
  
  public void OnBallLandedOutOfBounds() {
    _current = _current.InsertInput(InputName.LandOutOfBounds);

    if (_current.StateName == StateName.Point) Point?.Invoke(_lastStrokerId);
    if (_current.StateName == StateName.Fault) Fault?.Invoke(_lastStrokerId);

    if (_current.StateNumber == 3 || _current.StateNumber == 5)
      StrokeFirstBounce?.Invoke();
    
    _current = _current.CheckEpsilonTransition(InputName.Epsilon);
  }
}
