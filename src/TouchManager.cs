/*
 * Tracks one pointer each frame in a single shared static Status. Mouse button 0 is read first,
 * and if a touch is present, the first touch then overwrites position, movement, time step and
 * phase. The final screen position is converted to world space with z dropped. GetStatus hands out
 * that same object, so readers see each frame's update.
 */
using UnityEngine;

public class TouchManager : SingletonMonoBehaviour<TouchManager>
{
    public enum Phase
    {
        None,
        Began,
        Moved,
        Ended,
    }

    public class Status
    {
        public float time;
        public float deltaTime;
        public Phase phase = Phase.None;
        public Vector2 position = Vector2.zero;
        public Vector2 deltaPosition = Vector2.zero;
        public Vector2 acceleration = Vector2.zero;
        public Vector2 worldPosition = Vector2.zero;
    }

    private static Status nowStatus = new Status();
    private static Vector2 prevMousePosition = Vector2.zero;

    [SerializeField]
    private Vector2 _debugGravity = new Vector2(0, 0);
    public Vector2 DebugGravity { get { return _debugGravity; } }

    public static Status GetStatus()
    {
        return nowStatus;
    }

    public static Phase ConvertTouchPhase(TouchPhase phase)
    {
        switch (phase)
        {
            case TouchPhase.Began:
                return Phase.Began;
            case TouchPhase.Moved:
                return Phase.Moved;
            case TouchPhase.Ended:
                return Phase.Ended;
        }
        // Stationary, Canceled and any other phase fall through to None.
        return Phase.None;
    }
    
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            nowStatus.phase = Phase.Began;
            nowStatus.time = Time.time;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            nowStatus.phase = Phase.Ended;
        }
        else if (Input.GetMouseButton(0))
        {
            nowStatus.phase = Phase.Moved;
            nowStatus.position = Input.mousePosition;

            // time is overwritten every frame below, so this is the gap since the previous frame,
            // not since the press.
            nowStatus.deltaTime = Time.time - nowStatus.time;
            nowStatus.time = Time.time;

            nowStatus.deltaPosition = nowStatus.position - prevMousePosition;
            // Movement per second, so 10 pixels in 0.02 seconds gives 500.
            nowStatus.acceleration = nowStatus.deltaPosition / nowStatus.deltaTime;
        }
        else
        {
            nowStatus.phase = Phase.None;
        }

        nowStatus.position = Input.mousePosition;
        nowStatus.time = Time.time;
        // Stored so the next frame can compute deltaPosition.
        prevMousePosition = nowStatus.position;

        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            // acceleration and time keep their mouse values, because only these four fields follow
            // the touch.
            nowStatus.position = touch.position;
            nowStatus.deltaPosition = touch.deltaPosition;
            nowStatus.deltaTime = touch.deltaTime;
            nowStatus.phase = ConvertTouchPhase(touch.phase);
        }
        
        // カメラの座標
        nowStatus.worldPosition = Camera.main.ScreenToWorldPoint(nowStatus.position);
    }
}
