/*
 * Holds the bSad animation while hp is below SadHp and returns to Idle once hp reaches that value.
 */
using UnityEngine;

public class CharacterStateSad : CharacterState
{
    public static readonly int SadHp = 10;

    public CharacterStateSad(CharacterStateContext context) : base(context)
    {
    }

    public override void OnEnter()
    {
        Context.Owner.Animator.SetBool("bSad", true);
    }

    public override void OnExit()
    {
        Context.Owner.Animator.SetBool("bSad", false);
    }

    public override void OnUpdate()
    {
        // Uses the same boundary as Idle, so hp 9 stays sad and hp 10 leaves.
        if (Context.Owner.Status.hp >= SadHp)
        {
            Context.ChangeState(CharacterStateEnum.Idle);
        }
    }
}
