// Stand-in for the Unity engine (not Unity itself): game objects, components, transforms and the
// plain components the game's scripts use. A destroyed object compares equal to null, as in Unity.
namespace UnityEngine
{
    public class Object
    {
        private static int _lastId;
        private readonly int _id = ++_lastId;
        private string _name;
        internal bool _destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int GetInstanceID()
        {
            return _id;
        }

        /// <summary>Takes effect at the end of the frame, or of the first frame past the delay.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.Destroy(obj, t);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Engine.Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Engine.Instantiate(original, copy =>
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            });
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.ActiveObjects().SelectMany(g => g._components.OfType<T>()).ToArray();
        }

        public static bool operator ==(Object a, Object b)
        {
            if (!a || !b)
            {
                return !a && !b;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return !(obj is null) && !obj._destroyed;
        }

        public override bool Equals(object other)
        {
            return other is Object obj && this == obj;
        }

        public override int GetHashCode()
        {
            return _id;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> _components = new List<Component>();
        internal bool _prefab;
        internal bool _activeSelf = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.AllObjects.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>Not destroyed and not part of a prefab, the template kept out of the scene.</summary>
        internal bool InScene
        {
            get { return !_destroyed && (transform.parent == null ? !_prefab : transform.parent.gameObject.InScene); }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        /// <summary>The children follow; a first activation wakes what has not woken yet.</summary>
        public void SetActive(bool value)
        {
            _activeSelf = value;
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T), true);
            Attach(component);
            Engine.Wake(this);
            return component;
        }

        /// <summary>The first component that is a T, subclasses included.</summary>
        public T GetComponent<T>()
        {
            return _components.OfType<T>().FirstOrDefault();
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            _components.Add(component);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool _awoken;
        internal bool _started;
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return _parent; }
        }

        /// <summary>Keeps the local position, rotation and scale.</summary>
        public void SetParent(Transform parent)
        {
            // Unity's one-argument SetParent keeps the world position and adjusts the local
            // values; this stub keeps the local values, so the world position moves with the new
            // parent.
            _parent?._children.Remove(this);
            _parent = parent;
            _parent?._children.Add(this);
            Engine.Wake(gameObject);
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition) + _parent.position; }
            set
            {
                if (_parent == null)
                {
                    localPosition = value;
                    return;
                }
                var local = Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
                var scale = _parent.lossyScale;
                localPosition = new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
            }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so adding a component never adds what it requires, as Unity does
        /// automatically.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenu : Attribute
    {
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }

    /// <summary>A blank placeholder: only its name tells what it shows.</summary>
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>Plays no clips. Its controller is the list of transitions: a trigger is taken at the
    /// animation step after Update and blends over blendSeconds, in which the current state is still the
    /// old one, into its state, which plays for seconds and then goes back to the unnamed entry state.</summary>
    public class Animator : Component
    {
        public (string trigger, string state, float blendSeconds, float seconds)[] transitions = { };
        private readonly Dictionary<string, bool> _parameters = new Dictionary<string, bool>();
        private (string trigger, string state, float blendSeconds, float seconds) _playing;
        private float _playingTime;

        public void SetBool(string name, bool value)
        {
            _parameters[name] = value;
        }

        public void SetTrigger(string name)
        {
            _parameters[name] = true;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // The layer index is ignored; every layer reads the one list of transitions, unlike
            // Unity, which keeps separate state for each layer.
            bool playing = _playingTime >= _playing.blendSeconds && _playingTime < _playing.blendSeconds + _playing.seconds;
            return new AnimatorStateInfo { _name = playing ? _playing.state : null };
        }

        internal void Advance(float seconds)
        {
            _playingTime += seconds;
            foreach (var transition in transitions.Where(t => _parameters.GetValueOrDefault(t.trigger)))
            {
                _parameters[transition.trigger] = false;
                _playing = transition;
                _playingTime = 0f;
            }
        }
    }

    public struct AnimatorStateInfo
    {
        internal string _name;

        public bool IsName(string name)
        {
            return name == _name;
        }
    }

    /// <summary>An orthographic camera looking along z.</summary>
    public class Camera : Component
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        private float UnitsPerPixel
        {
            get { return orthographicSize * 2f / Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var center = transform.position;
            return new Vector3(
                center.x + (position.x - Screen.width / 2f) * UnitsPerPixel,
                center.y + (position.y - Screen.height / 2f) * UnitsPerPixel,
                center.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var center = transform.position;
            return new Vector3(
                (position.x - center.x) / UnitsPerPixel + Screen.width / 2f,
                (position.y - center.y) / UnitsPerPixel + Screen.height / 2f,
                position.z - center.z);
        }
    }

    /// <summary>The device's portrait screen.</summary>
    public static class Screen
    {
        /// <summary>
        /// These are fixed values, whereas Unity reports the current screen or window resolution.
        /// </summary>
        public static int width { get; } = 540;
        public static int height { get; } = 960;
    }
}
