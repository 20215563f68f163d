/*
 * Base for creature states, bound to one context. Character calls OnUpdate every physics step and
 * the collision hooks before applying its own handling.
 */
using UnityEngine;

public abstract class CharacterState
{
    public CharacterState(CharacterStateContext context)
    {
        _context = context;
    }

    public CharacterStateContext Context
    {
        get { return _context; }
    }
    
    public abstract void OnEnter();
    public abstract void OnExit();
    public abstract void OnUpdate();
    
    /// <summary>
    /// No-op unless a state overrides it.
    /// </summary>
    public virtual void OnCollisionCharacter(Character character) { }
    public virtual void OnCollisionItem(Item item) { }
    
    private CharacterStateContext _context;
}
