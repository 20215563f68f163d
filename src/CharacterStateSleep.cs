/*
 * Sleeps for a random 5 to 30 seconds with bSleep set, then returns to Idle.
 */
using System;
using UnityEngine;

public class CharacterStateSleep : CharacterState
{
    private float _sleepSec;
    private DateTime _sleepStartTime;

    public CharacterStateSleep(CharacterStateContext context) : base(context)
    {
        
    }

    public override void OnEnter()
    {
        _sleepSec = UnityEngine.Random.Range(5f, 30f);
        _sleepStartTime = DateTime.Now;
        Context.Owner.Animator.SetBool("bSleep", true);
    }

    public override void OnExit()
    {
        Context.Owner.Animator.SetBool("bSleep", false);
    }

    public override void OnUpdate()
    {
        // Elapsed time comes from DateTime.Now, the wall clock, so it is not scaled by
        // Time.timeScale and keeps counting while the game is paused.
        var curSec = (DateTime.Now - _sleepStartTime).TotalSeconds;
        if (curSec > _sleepSec)
        {
            Context.ChangeState(CharacterStateEnum.Idle);
        }
    }
}
