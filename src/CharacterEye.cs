/*
 * Shows one eye sprite at a time, picked by enum value from a SpriteTableData asset.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class CharacterEye : MonoBehaviour
{
    public enum EyeType
    {
        ServalL,
        ServalM,
        ServalS,
        KabanL,
        KabanM,
        KabanS,
        AraiL,
        AraiM,
        AraiS,
        FennecL,
        FennecM,
        FennecS,
        CommonClose,
        CommonClose02,
        CommonGuruGuru,
        CommonSad,
    }

    [SerializeField]
    private SpriteTableData _spriteTable;
    
    private SpriteRenderer _spriteRenderer;

    private void Awake()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// The enum value is the array index, so the table's sprites must follow the enum's declaration
    /// order. The renderer is cached in Awake.
    /// </summary>
    public void Change(EyeType type)
    {
        _spriteRenderer.sprite = _spriteTable.Sprites[(int)type];
    }
}
