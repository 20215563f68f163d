/*
 * Shows the bHuu animation after a meeting with a character of the same type and returns to Idle
 * once motion slows.
 */
using UnityEngine;

public class CharacterStateHuu : CharacterState
{
    public CharacterStateHuu(CharacterStateContext context) : base(context)
    {
    }

    public override void OnEnter()
    {
        Context.Owner.Animator.SetBool("bHuu", true);
    }

    public override void OnExit()
    {
        Context.Owner.Animator.SetBool("bHuu", false);
    }

    public override void OnUpdate()
    {
        var velo = Context.Owner.Rigidbody.velocity.magnitude;
        // The plain magnitude is compared with IdleVelocitySqr, so this state ends when speed
        // drops below 5.
        if (Mathf.Abs(velo) < CharacterStateIdle.IdleVelocitySqr)
        {
            Context.ChangeState(CharacterStateEnum.Idle);
        }
    }
}
