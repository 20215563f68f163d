/*
 * Plays the damage animation through a trigger, then returns to Idle once the animator has entered
 * its Damage state and left it again.
 */
using UnityEngine;

public class CharacterStateDamage : CharacterState
{
    private bool _entered;

    public CharacterStateDamage(CharacterStateContext context) : base(context)
    {
    }

    public override void OnEnter()
    {
        _entered = false;
        Context.Owner.Animator.SetTrigger("trgDamage");
    }

    public override void OnExit()
    {
    }

    public override void OnUpdate()
    {
        // Waits while the trigger has not yet moved the animator into "Damage".
        if (Context.Owner.Animator.GetCurrentAnimatorStateInfo(0).IsName("Damage"))
        {
            // Set only once Damage is actually seen, so the frames before the transition are not
            // taken as already finished.
            _entered = true;
        }
        else if (_entered)
        {
            Context.ChangeState(CharacterStateEnum.Idle);
        }
    }
}
