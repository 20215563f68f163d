/*
 * A pop-up sprite attached to a creature. Awake records its scale and hides it. Show picks a
 * sprite by enum value and uses a DOTween sequence to grow it with a bounce over 0.5 s, hold it
 * for dispSec seconds, shrink it over 0.3 s and hide it again.
 */
using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class Message : MonoBehaviour
{
    public enum MessageType
    {
        YABAI,
        SUGOI,
        ARAISAN,
        NANODA,
        TABENAIDE,
        TABENAIYO,
    };

    [SerializeField]
    private SpriteTableData _spriteTable;
    
    private SpriteRenderer _spriteRenderer;

    private Sequence _sequence;

    private Vector3 _defaultScale;
    
    private void Awake()
    {
        // Taken before the object hides itself, so each Show grows back to this size.
        _defaultScale = transform.localScale;
        _spriteRenderer = GetComponent<SpriteRenderer>();
        gameObject.SetActive(false);
    }

    public void Show(MessageType messageType, float dispSec = 3f)
    {
        gameObject.SetActive(true);

        if (_sequence != null)
        {
            // Completes any running animation before starting again; completing skips the
            // sequence's callbacks, so its hide step does not undo the new display.
            _sequence.Kill(true);
        }

        // The enum value indexes the sprite table.
        _spriteRenderer.sprite = _spriteTable.Sprites[(int) messageType];
        transform.localScale = Vector3.zero;

        _sequence = DOTween.Sequence();
        // DOScale with a float applies the same value to all axes, so only the recorded x scale is
        // used.
        _sequence.Append(transform.DOScale(_defaultScale.x, 0.5f).SetEase(Ease.OutBounce));
        _sequence.Append(transform.DOScale(0, 0.3f).SetEase(Ease.InBack).SetDelay(dispSec));
        _sequence.AppendCallback(() => { gameObject.SetActive(false);});
    }
}
