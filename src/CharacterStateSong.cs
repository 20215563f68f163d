/*
 * Sings for a random 10 to 15 seconds with bSong set, then returns to Idle.
 */
using System;
using UnityEngine;

public class CharacterStateSong : CharacterState
{
    private float _songSec;
    private DateTime _songStartTime;

    public CharacterStateSong(CharacterStateContext context) : base(context)
    {
    }

    public override void OnEnter()
    {
        _songSec = UnityEngine.Random.Range(10f, 15f);
        _songStartTime = DateTime.Now;
        Context.Owner.Animator.SetBool("bSong", true);
    }

    public override void OnExit()
    {
        Context.Owner.Animator.SetBool("bSong", false);
    }

    public override void OnUpdate()
    {
        // Uses wall-clock time from DateTime.Now, as the sleep state does, so it ignores
        // timeScale.
        var curSec = (DateTime.Now - _songStartTime).TotalSeconds;
        if (curSec > _songSec)
        {
            Context.ChangeState(CharacterStateEnum.Idle);
        }
    }
}
