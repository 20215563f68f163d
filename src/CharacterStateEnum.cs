/*
 * Keys for a character's registered states, and each target of ChangeState must be registered
 * under its key.
 */
using UnityEngine;

public enum CharacterStateEnum
{
    Idle,
    Damage,
    Eat,
    Sad,
    Smile,
    Sleep,
    Song,
    Confusion,
    Huu,
    Escape
}
