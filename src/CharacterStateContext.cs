/*
 * Keeps a character's states keyed by CharacterStateEnum and switches the active one, calling
 * OnExit on the old state before OnEnter on the new one. The current state is null until the first
 * ChangeState call.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterStateContext
{
    private Character _owner;
    private CharacterState _currentState;
    private Dictionary<CharacterStateEnum, CharacterState> _states = new Dictionary<CharacterStateEnum, CharacterState>();

    public CharacterStateContext(Character owner)
    {
        _owner = owner;
    }

    public Character Owner
    {
        get { return _owner; }
        set { _owner = value; }
    }

    public CharacterState CurrentState
    {
        get { return _currentState; }
    }

    public void AddState(CharacterStateEnum stateEnum, CharacterState state)
    {
        // Add throws on a key that is already present, while ReplaceState overwrites an entry or
        // inserts a new one.
        _states.Add(stateEnum, state);
    }

    public void ReplaceState(CharacterStateEnum stateEnum, CharacterState state)
    {
        _states[stateEnum] = state;
    }

    public void ChangeState(CharacterStateEnum stateEnum)
    {
        if (_currentState != null)
        {
            _currentState.OnExit();
        }

        // An unregistered key throws here after the old state has already run OnExit. Changing to
        // the current key exits and re-enters the same instance, which resets its timers.
        _currentState = _states[stateEnum];
        _currentState.OnEnter();
    }
}
