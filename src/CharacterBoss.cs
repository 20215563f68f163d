/*
 * A creature variant that keeps all of Character's physics, collision and touch handling but maps
 * every state key to a CharacterStateEmpty.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CharacterBoss : Character {
    /// <summary>
    /// base.SetupState is not called. The same ten keys are added here, including the Idle, Damage
    /// and Eat states that Character switches to.
    /// </summary>
    protected override void SetupState()
    {
        StateContext.AddState(CharacterStateEnum.Idle, new CharacterStateEmpty(StateContext));
        StateContext.AddState(CharacterStateEnum.Damage, new CharacterStateEmpty(StateContext));
        StateContext.AddState(CharacterStateEnum.Eat, new CharacterStateEmpty(StateContext));
        StateContext.AddState(CharacterStateEnum.Sad, new CharacterStateEmpty(StateContext));
        StateContext.AddState(CharacterStateEnum.Sleep, new CharacterStateEmpty(StateContext));
        StateContext.AddState(CharacterStateEnum.Smile, new CharacterStateEmpty(StateContext));
        StateContext.AddState(CharacterStateEnum.Song, new CharacterStateEmpty(StateContext));
        StateContext.AddState(CharacterStateEnum.Confusion, new CharacterStateEmpty(StateContext));
        StateContext.AddState(CharacterStateEnum.Huu, new CharacterStateEmpty(StateContext));
        StateContext.AddState(CharacterStateEnum.Escape, new CharacterStateEmpty(StateContext));

        StateContext.ChangeState(CharacterStateEnum.Idle);
    }
}
