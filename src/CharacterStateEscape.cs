/*
 * Pushes the character away from a Cerulean character while one exists, and returns to Idle once
 * none is present. The bEscape animator flag is on for the whole stay.
 */
using System;
using UnityEngine;

public class CharacterStateEscape : CharacterState
{
    public CharacterStateEscape(CharacterStateContext context) : base(context)
    {
    }

    public override void OnEnter()
    {
        Context.Owner.Animator.SetBool("bEscape", true);
    }

    public override void OnExit()
    {
        Context.Owner.Animator.SetBool("bEscape", false);
    }

    public override void OnUpdate()
    {
        if (!CharacterManager.I.HasCharacter(CharacterType.Cerulean))
        {
            Context.ChangeState(CharacterStateEnum.Idle);
            return;
        }

        // 反対方向に逃げる
        var cerulean = CharacterManager.I.Find(CharacterType.Cerulean);
        var diff = cerulean.transform.position - Context.Owner.transform.position;
        diff.Normalize();
        // Subtracting the unit vector that points toward the Cerulean adds 0.3 to 0.6 of speed per
        // frame in the opposite direction, so the flight gets faster the longer it lasts.
        Context.Owner.Rigidbody.velocity -= new Vector2(diff.x, diff.y) * UnityEngine.Random.Range(0.3f, 0.6f);

        if (Mathf.Abs(Context.Owner.Rigidbody.velocity.x) > 3f)
        {
            Context.Owner.Flip(Context.Owner.Rigidbody.velocity.x);
        }
    }
}
