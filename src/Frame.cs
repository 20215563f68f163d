/*
 * Places four box colliders around the orthographic camera view at Start so bodies stay inside it.
 */
using UnityEngine;

public class Frame : MonoBehaviour 
{
    public enum Direction
    {
        Top,
        Bottom,
        Left,
        Right,
    }

    [SerializeField]
    private Camera _mainCamera;


    
    /// <summary>
    /// Indexed by Direction, so the array order must be Top, Bottom, Left, Right.
    /// </summary>
    [SerializeField]
    private BoxCollider2D[] _frameColliders;

    [SerializeField]
    private float _frameOffsetTop;

    [SerializeField]
    private float _frameOffsetBottom;

    [SerializeField]
    private float _frameOffsetLeft;

    [SerializeField]
    private float _frameOffsetRight;

    [SerializeField]
    private float _frameSize = 20f;

    
    void Start ()
    {
        // The view width is aspect times twice the orthographic size. For example, size 5 and
        // aspect 0.5 give a view of 5 by 10. Positions are absolute, so the frame is centred on x
        // = 0 and y = 0.
        var viewSize = new Vector2(_mainCamera.aspect, 1f);
        viewSize *= _mainCamera.orthographicSize * 2f;
        var halfFrameSize = _frameSize / 2f;

        var collider = _frameColliders[(int)Direction.Top];
        // For that example, the top collider's centre goes to y = 10 plus the top offset.
        collider.transform.position = new Vector3(
            0,
            viewSize.y + _frameOffsetTop,
            0
        );
        // The top and bottom bars extend one frame size beyond each side so the corners are
        // closed.
        collider.size = new Vector2(viewSize.x + _frameSize * 2f, _frameSize);

        collider = _frameColliders[(int)Direction.Bottom];
        collider.transform.position = new Vector3(
            0,
            -viewSize.y - _frameOffsetBottom,
            0
        );
        collider.size = new Vector2(viewSize.x + _frameSize * 2f, _frameSize);

        collider = _frameColliders[(int)Direction.Left];
        // Half the view width plus half the thickness puts the bar's inner edge on the view edge,
        // pushed out by the offset. For the example that is x = -2.5 - 10 - offset.
        collider.transform.position = new Vector3(
            -viewSize.x/2f - halfFrameSize - _frameOffsetLeft,
            0,
            0
        );
        collider.size = new Vector2(_frameSize, viewSize.y);

        collider = _frameColliders[(int)Direction.Right];
        collider.transform.position = new Vector3(
            viewSize.x/2f + halfFrameSize + _frameOffsetRight,
            0,
            0
        );
        collider.size = new Vector2(_frameSize, viewSize.y);
    }
}
