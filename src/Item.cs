/*
 * A draggable food item. It drifts with device tilt, follows the touch while held, is thrown on
 * release, and changes sprite with each use until it is destroyed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(SpriteRenderer))]
public class Item : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    static readonly int UsableCount = 4;

    private SpriteRenderer _spriteRenderer;
    private Rigidbody2D _rigidbody2d;
    private bool _isTouched;
    private int _useCount;

    /// <summary>
    /// Needs UsableCount sprites, one for each state before the item is removed.
    /// </summary>
    [SerializeField]
    private Sprite[] _sprites = new Sprite[UsableCount];

    void Start()
    {
        _rigidbody2d = GetComponent<Rigidbody2D>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _spriteRenderer.sprite = _sprites[0];
    }

    void OnDestroy()
    {
        ItemManager.I.Unregister(this);
    }

    /// <summary>
    /// Runs per frame rather than per physics step, adding a tenth of gyro gravity each time.
    /// </summary>
    void Update()
    {
        var velocity = Input.gyro.gravity;
        var status = TouchManager.GetStatus();
        _rigidbody2d.velocity += new Vector2(velocity.x, velocity.y) * 0.1f;

        if (_isTouched)
        {
            transform.position = status.worldPosition;
            _rigidbody2d.velocity = Vector2.zero;
        }
    }

    /// <summary>
    /// Uses 1 to 3 show sprites 1 to 3, and the fourth use destroys the item.
    /// </summary>
    public void Use()
    {
        _useCount++;
        if (_useCount >= UsableCount)
        {
            Destroy(gameObject);
            return;
        }

        _spriteRenderer.sprite = _sprites[_useCount];
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        _isTouched = true;
    }
   
    public virtual void OnPointerUp(PointerEventData eventData)
    {
        _isTouched = false;
         // Release adds 1% of the touch acceleration, as Character does.
         var status = TouchManager.GetStatus();
        _rigidbody2d.velocity += status.acceleration * 0.01f;
    }

}
