/*
 * A creature type that removes every creature of another type it touches and dies after two taps.
 * Its state table holds only empty states.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CharacterCerulean : Character
{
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

    /// <summary>
    /// base is not called, so this type takes no collision damage, never merges and ignores items.
    /// </summary>
    protected override void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Character"))
        {
            var character = collision.gameObject.GetComponent<Character>();

            // Only the other creature is removed. Two of this type pass through this check
            // unharmed.
            if (character.Status.type != CharacterType.Cerulean)
            {
                character.Dead();
                return;
            }
        }
    }

    /// <summary>
    /// The level is forced to 1 so that death halves it to 0 and removes the creature rather than
    /// splitting it. With the 10 more that the base takes, the first tap leaves 40 hp and the
    /// second leaves -20, which kills it.
    /// </summary>
    public override void OnPointerDown(PointerEventData eventData)
    {
        Status.level = 1;
        Status.hp -= 50f;
        base.OnPointerDown(eventData);
        // Green and blue fall with the hp share, so 40 hp gives a tint of (1, 0.4, 0.4).
        GetComponent<SpriteRenderer>().color = new Color(1f, Status.hp / Character.DEFAULT_HP, Status.hp / Character.DEFAULT_HP);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
    }
}
