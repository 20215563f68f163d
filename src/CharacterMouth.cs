/*
 * Shows one mouth sprite chosen by MouthType from a SpriteTableData asset.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class CharacterMouth : MonoBehaviour
{
    public enum MouthType
    {
        Serval,
        Kaban,
        Arai,
        Fennec,
        A,
        E,
        O,
        MU,
        Close,
        Chuu,
    }

    [SerializeField]
    private SpriteTableData _spriteTable;
    
    private SpriteRenderer _spriteRenderer;

    private void Awake()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// The sprite order in the table must match the enum order.
    /// </summary>
    public void Change(MouthType type)
    {
        _spriteRenderer.sprite = _spriteTable.Sprites[(int)type];
    }
}
