/*
 * Moves the character toward the item from ItemManager every frame and falls back to Idle as soon
 * as no item remains. The bEat animator flag is set on entry and cleared on exit.
 */
using System;
using UnityEngine;

public class CharacterStateEat : CharacterState
{
    public CharacterStateEat(CharacterStateContext context) : base(context)
    {
    }

    public override void OnEnter()
    {
        Context.Owner.Animator.SetBool("bEat", true);
    }

    public override void OnExit()
    {
        Context.Owner.Animator.SetBool("bEat", false);
    }

    public override void OnUpdate()
    {
        if (!ItemManager.I.HasItem())
        {
            Context.ChangeState(CharacterStateEnum.Idle);
            return;
        }

        // 食べ物に向かって移動
        Item item = ItemManager.I.Get();
        // The offset is normalized in 3D before x and y are taken, so any z difference shortens
        // the push. The push adds to the existing velocity each frame.
        Vector3 diff = item.transform.position - Context.Owner.transform.position;
        diff.Normalize();
        Context.Owner.Rigidbody.velocity += new Vector2(diff.x, diff.y) * UnityEngine.Random.Range(1f, 0.8f);

        if (Mathf.Abs(Context.Owner.Rigidbody.velocity.x) > 3f)
        {
            Context.Owner.Flip(Context.Owner.Rigidbody.velocity.x);
        }
    }
}
