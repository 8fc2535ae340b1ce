/*
 * Generic automaton state: a numbered, named node with a dictionary of outgoing transitions keyed
 * by input.
 */
using System;
using System.Collections.Generic;

public struct State<TStateName, TInputName> {
  private readonly int _stateNumber;
  public TStateName StateName;
  /// <summary>
  /// Copies of this struct share one dictionary, so transitions added after a state was stored as
  /// another state's target are still seen through that stored copy.
  /// </summary>
  public Dictionary<TInputName, State<TStateName, TInputName>> Transitions;

  public int StateNumber => _stateNumber;

  public State(TStateName name, int stateNumber) {
    StateName = name;
    Transitions = new Dictionary<TInputName, State<TStateName, TInputName>>(3);
    _stateNumber = stateNumber;
  }

  public void AddTransition(TInputName input, State<TStateName, TInputName> nextState) {
    Transitions.Add(input, nextState);
  }

  public State<TStateName, TInputName> InsertInput(TInputName input) {
    if (Transitions.TryGetValue(input, out var targetState))
      return targetState;
    // An input with no transition throws instead of leaving the state unchanged.
    throw new ArgumentException(string.Format("{0}, state number {1}, cant receive an input of {2}", StateName, _stateNumber,
      input));
  }

  public State<TStateName, TInputName> CheckEpsilonTransition(TInputName epsilon) {
    return Transitions.ContainsKey(epsilon) ? Transitions[epsilon] : this;
  }
}
