/*
 * Smiles while the character keeps moving. It drops to Idle when the character slows, and after 10
 * seconds of continued motion it moves on to Song.
 */
using UnityEngine;

public class CharacterStateSmile : CharacterState
{
    public static readonly float SongStartTime = 10f;

    private float _songCountDown = SongStartTime;
    
    public CharacterStateSmile(CharacterStateContext context) : base(context)
    {
        
    }

    public override void OnEnter()
    {
        _songCountDown = SongStartTime;
        Context.Owner.Animator.SetBool("bSmile", true);
    }

    public override void OnExit()
    {
        Context.Owner.Animator.SetBool("bSmile", false);
    }

    public override void OnUpdate()
    {
        var velo = Context.Owner.Rigidbody.velocity.sqrMagnitude;
        // Squared speed is compared with 5, so Smile ends below a speed of about 2.24. For
        // example, a velocity of (2, 1) has sqrMagnitude 5 and keeps smiling.
        if (Mathf.Abs(velo) < CharacterStateIdle.IdleVelocitySqr)
        {
            Context.ChangeState(CharacterStateEnum.Idle);
        }
        else
        {
            // 歌うまでカウントダウン
            _songCountDown -= Time.deltaTime;
            if (_songCountDown <= 0)
            {
                Context.ChangeState(CharacterStateEnum.Song);
            }
        }
    }
}
