/*
 * Sets the confusion animation flag while active and returns to Idle once the creature nearly
 * stops.
 */
using UnityEngine;

public class CharacterStateConfusion : CharacterState
{
    public CharacterStateConfusion(CharacterStateContext context) : base(context)
    {
    }

    public override void OnEnter()
    {
        Context.Owner.Animator.SetBool("bConfusion", true);
    }

    public override void OnExit()
    {
        Context.Owner.Animator.SetBool("bConfusion", false);
    }

    public override void OnUpdate()
    {
        var velocitySqrMagnitude = Context.Owner.Rigidbody.velocity.sqrMagnitude;

        // Compares squared speed with Idle's squared threshold, so no square root is needed.
        if (Mathf.Abs(velocitySqrMagnitude) < CharacterStateIdle.IdleVelocitySqr)
        {
            Context.ChangeState(CharacterStateEnum.Idle);
        }
    }
}
