using UnityEngine;

/// <summary>
/// Plays the damage animation once and returns to Idle as soon as the animator leaves the "Damage"
/// state.
/// </summary>
public class CharacterStateDamage : CharacterState
{
    public CharacterStateDamage(CharacterStateContext context) : base(context)
    {
    }

    public override void OnEnter()
    {
        Context.Owner.Animator.SetTrigger("trgDamage");
    }

    public override void OnExit()
    {
    }

    public override void OnUpdate()
    {
        // This also fires when the trigger has not yet moved the animator into "Damage", so the
        // state can end on its first update.
        if (!Context.Owner.Animator.GetCurrentAnimatorStateInfo(0).IsName("Damage"))
        {
            Context.ChangeState(CharacterStateEnum.Idle);
        }
    }
}
