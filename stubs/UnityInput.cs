// Stand-in for the Unity engine (not Unity itself): touch, mouse and gyro input set by the host,
// the pointer events that Unity's event system sends with a 2D raycaster, and the UI button.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public float deltaTime;
        public TouchPhase phase;
    }

    public class Gyroscope
    {
        public bool enabled;

        /// <summary>In g; a device held upright reads straight down.</summary>
        public Vector3 gravity { get; set; } = new Vector3(0f, -1f, 0f);
    }

    /// <summary>Fingers are touches, and as simulateMouseWithTouches says, the first is also the mouse.</summary>
    public static class Input
    {
        private static readonly List<Touch> _touches = new List<Touch>();
        private static int _nextFingerId;

        public static bool simulateMouseWithTouches = true;

        public static Gyroscope gyro { get; } = new Gyroscope();

        public static Vector3 mousePosition { get; private set; }

        public static int touchCount
        {
            get { return _touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return _touches[index];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return IsMouse(button) && _touches[0].phase == TouchPhase.Began;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return IsMouse(button) && _touches[0].phase == TouchPhase.Ended;
        }

        public static bool GetMouseButton(int button)
        {
            return IsMouse(button) && _touches[0].phase != TouchPhase.Ended;
        }

        private static bool IsMouse(int button)
        {
            return button == 0 && simulateMouseWithTouches && _touches.Count > 0;
        }

        /// <summary>The host puts a finger down; a finger already down stays, and this is the next.</summary>
        public static void FingerDown(Vector2 position)
        {
            if (_touches.Count == 0)
            {
                mousePosition = position;
            }
            _touches.Add(new Touch { fingerId = _nextFingerId++, position = position, phase = TouchPhase.Began });
        }

        /// <summary>The host moves the first finger.</summary>
        public static void FingerMove(Vector2 position)
        {
            if (_touches.Count == 0)
            {
                return;
            }
            var touch = _touches[0];
            touch.deltaPosition += position - touch.position;
            touch.deltaTime = Time.deltaTime;
            touch.position = position;
            touch.phase = touch.phase == TouchPhase.Began ? TouchPhase.Began : TouchPhase.Moved;
            _touches[0] = touch;
            mousePosition = position;
        }

        /// <summary>The host lifts every finger.</summary>
        public static void FingersUp()
        {
            SetPhases(TouchPhase.Ended);
        }

        internal static void EndFrame()
        {
            _touches.RemoveAll(t => t.phase == TouchPhase.Ended);
            SetPhases(TouchPhase.Stationary);
        }

        /// <summary>Every finger stays where it is, with no movement this frame, in that phase.</summary>
        private static void SetPhases(TouchPhase phase)
        {
            for (int i = 0; i < _touches.Count; i++)
            {
                _touches[i] = new Touch { fingerId = _touches[i].fingerId, position = _touches[i].position, phase = phase };
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public int pointerId;
        public Vector2 position;
    }

    /// <summary>A finger that goes down presses the object under it, seen through Camera.main; its
    /// release goes to that same object, and a press and release on one object is a click.</summary>
    internal static class PointerInput
    {
        private static readonly Dictionary<int, GameObject> _pressed = new Dictionary<int, GameObject>();

        internal static void Process()
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                var touch = Input.GetTouch(i);
                var eventData = new PointerEventData { pointerId = touch.fingerId, position = touch.position };
                if (touch.phase == TouchPhase.Began)
                {
                    var hit = Hit(touch.position);
                    _pressed[touch.fingerId] = hit;
                    Execute<IPointerDownHandler>(hit, h => h.OnPointerDown(eventData));
                }
                else if (touch.phase == TouchPhase.Ended && _pressed.Remove(touch.fingerId, out var pressed))
                {
                    Execute<IPointerUpHandler>(pressed, h => h.OnPointerUp(eventData));
                    if (pressed && Hit(touch.position) == pressed)
                    {
                        Execute<IPointerClickHandler>(pressed, h => h.OnPointerClick(eventData));
                    }
                }
            }
        }

        /// <summary>The collider under the point nearest the camera; of those at one depth, the newest.</summary>
        private static GameObject Hit(Vector2 screenPosition)
        {
            var camera = Camera.main;
            if (camera == null)
            {
                return null;
            }
            Vector2 point = camera.ScreenToWorldPoint(screenPosition);
            return Object.FindObjectsOfType<Collider2D>()
                .Where(c => c.OverlapPoint(point))
                .OrderBy(c => c.transform.position.z)
                .ThenByDescending(c => c.gameObject.GetInstanceID())
                .Select(c => c.gameObject)
                .FirstOrDefault();
        }

        private static void Execute<T>(GameObject target, Action<T> handle)
        {
            if (target)
            {
                foreach (var handler in target._components.OfType<T>().ToList())
                {
                    Engine.Guard(() => handle(handler));
                }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            onClick.Invoke();
        }

        public class ButtonClickedEvent
        {
            private Action _listeners;

            public void AddListener(Action call)
            {
                _listeners += call;
            }

            public void Invoke()
            {
                _listeners?.Invoke();
            }
        }
    }
}
