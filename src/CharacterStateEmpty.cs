/*
 * A state with no behavior, so entering, leaving or updating it changes nothing on the character.
 */
using UnityEngine;

public class CharacterStateEmpty : CharacterState
{
    public CharacterStateEmpty(CharacterStateContext context) : base(context)
    {
    }

    public override void OnEnter()
    {
    }

    public override void OnExit()
    {
    }

    public override void OnUpdate()
    {
    }
}
