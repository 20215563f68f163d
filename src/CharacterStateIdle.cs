/*
 * Default state. Each frame it nudges the character at random, flips it when moving fast, then
 * runs checks that can switch to Sad, Confusion, Escape, Eat or Sleep. The checks run in order and
 * each ChangeState takes effect at once, so a later switch in the same frame replaces an earlier
 * one: Escape or Eat replaces Sad or Confusion, and Sleep replaces all of them. Collisions pick a
 * state from what the other character is doing.
 */
using System;
using UnityEngine;

public class CharacterStateIdle : CharacterState
{
    public static readonly float IdleVelocitySqr = 5f;
    public static readonly float SleepStartTime = 10f;

    /// <summary>
    /// Restarted in OnEnter, so each return to Idle gives another 10 seconds before Sleep.
    /// </summary>
    private float _sleepCountDown = CharacterStateIdle.SleepStartTime;

    public CharacterStateIdle(CharacterStateContext context) : base(context)
    {
    }

    public override void OnEnter()
    {
        _sleepCountDown = CharacterStateIdle.SleepStartTime;
    }

    public override void OnExit()
    {
    }

    public override void OnUpdate()
    {
        int rand = UnityEngine.Random.Range(0, 100);
        // ランダムに移動
        var direction = Context.Owner.transform.right;
        // rand runs from 0 to 99. Values 60 to 99 push one way and 20 to 59 push the other, about
        // 40 percent each, while 0 to 19 leave velocity alone. Range(1, 2f) uses the float
        // overload and gives 1 to 2.
        if (rand % 100 >= 60)
        {
            // 移動加算
            Context.Owner.Rigidbody.velocity -= new Vector2(direction.x, direction.y) * UnityEngine.Random.Range(1, 2f);
        }
        else if (rand % 100 >= 20)
        {
            // 移動加算
            Context.Owner.Rigidbody.velocity += new Vector2(direction.x, direction.y) * UnityEngine.Random.Range(1, 2f);
        }

        // 向き反転
        if (Mathf.Abs(Context.Owner.Rigidbody.velocity.x) > 3f)
        {
            Context.Owner.Flip(Context.Owner.Rigidbody.velocity.x);
        }

        // 一定以上動いていたら混乱
        var velo = Context.Owner.Rigidbody.velocity.magnitude;
        if (Context.Owner.Status.hp < CharacterStateSad.SadHp)
        {
            // HPが少なかったら悲しい
            Context.ChangeState(CharacterStateEnum.Sad);
            Context.Owner.Shout(Message.MessageType.YABAI);
        }
        else if (Mathf.Abs(velo) > 20f)
        {
            Context.ChangeState(CharacterStateEnum.Confusion);
        }

        if (CharacterManager.I.HasCharacter(CharacterType.Cerulean))
        {
            // アオジタトキが来たら逃げる
            Context.ChangeState(CharacterStateEnum.Escape);
        }
        else if (ItemManager.I.HasItem())
        {
            // 食べ物があったら行く
            Context.ChangeState(CharacterStateEnum.Eat);
        }

        // 睡眠カウントダウン
        _sleepCountDown -= UnityEngine.Time.deltaTime;
        // Counts game time through Time.deltaTime, so Sleep starts after 10 seconds spent in Idle.
        if (_sleepCountDown <= 0)
        {
            Context.ChangeState(CharacterStateEnum.Sleep);
        }
    }

    public override void OnCollisionCharacter(Character character)
    {
        // Every branch changes state, so any collision while in Idle leaves it. The other
        // character's current state is checked before its type.
        base.OnCollisionCharacter(character);

        if (character.StateContext.CurrentState is CharacterStateSleep)
        {
            // 寝ていたら寝る
            Context.ChangeState(CharacterStateEnum.Sleep);
        }
        else if (character.StateContext.CurrentState is CharacterStateSong)
        {
            // 歌ってる人を見たら歌う
            Context.ChangeState(CharacterStateEnum.Song);
        }
        else if (character.Status.type == Context.Owner.Status.type)
        {
            // 同じ種類と見たら喜ぶ
            Context.ChangeState(CharacterStateEnum.Huu);
        }
        else
        {
            // 違う子と見たら喜ぶ
            Context.ChangeState(CharacterStateEnum.Smile);
        }
    }
}
