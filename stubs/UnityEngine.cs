// Stand-in for the Unity engine, which can't be had here: only the members that the game's scripts,
// the start (example/) and the tests call. The start loads the scenes, runs the frames and sets Input;
// nothing here renders, and a sound that plays is only printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public class Object
    {
        public string name;

        public static Object Instantiate(Object original)
        {
            // Unity also clones a component by copying its object, but here anything that is not a
            // GameObject throws InvalidCastException.
            return ((GameObject)original).Clone();
        }
    }

    public class GameObject : Object
    {
        // The objects of the loaded scene; the start clears it to load another.
        public static readonly List<GameObject> all = new List<GameObject>();

        private readonly List<Component> components = new List<Component>();
        private bool active = true;
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        // An object under a hidden parent counts as hidden.
        public bool activeSelf
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeSelf); }
        }

        public void SetActive(bool value)
        {
            // Only sets the flag. Unity would also call OnEnable or OnDisable.
            active = value;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Unity calls Awake on a component added to a shown object. Here Scenes.Load sends
            // Awake instead.
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name)
        {
            return all.FirstOrDefault(g => g.name == name && g.activeSelf);
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        // Calls each method of that name on the components, as the engine does: an exception is logged
        // and the others still run.
        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeSelf)
            {
                return;
            }
            bool received = false;
            foreach (Component component in components.ToList())
            {
                MethodInfo method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (value == null ? 0 : 1));
                if (method == null)
                {
                    continue;
                }
                received = true;
                try
                {
                    method.Invoke(component, value == null ? null : new[] { value });
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
            }
        }

        internal GameObject Clone()
        {
            // MemberwiseClone leaves a copied component's fields pointing at the original's
            // objects, where Unity points them at the copy's. No Awake is sent to the copy.
            GameObject copy = new GameObject(name) { active = active };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components.Where(c => c != transform))
            {
                copy.components.Add(component.CopyTo(copy));
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone().transform.parent = copy.transform;
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            gameObject.SendMessage(methodName, options);
        }

        internal Component CopyTo(GameObject copy)
        {
            Component component = (Component)MemberwiseClone();
            component.gameObject = copy;
            return component;
        }
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (_parent != null)
                {
                    _parent.children.Remove(this);
                }
                // The local position is kept as it is. Unity's parent setter keeps the world
                // position instead.
                _parent = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
            }
        }

        // The local positions of the parents added up.
        public Vector3 position
        {
            // Parent scale and rotation, which Unity applies, are ignored.
            get { return parent == null ? localPosition : parent.position + localPosition; }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string name)
        {
            // Matches direct children only. Unity's Find also takes a path such as "a/b".
            return children.FirstOrDefault(t => t.gameObject.name == name);
        }
    }

    public class MonoBehaviour : Component
    {
        // Runs the coroutine through at once.
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size;
    }

    public class AudioSource : Component
    {
        public void Play()
        {
            Debug.Log("sound " + gameObject.name);
        }
    }

    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero { get { return new Vector2(0, 0); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

        public static Vector2 operator *(Vector2 v, float d) { return new Vector2(v.x * d, v.y * d); }

        public override string ToString() { return "(" + x + ", " + y + ")"; }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    }

    public static class Mathf
    {
        public static int Abs(int value) { return Math.Abs(value); }

        public static float Abs(float value) { return Math.Abs(value); }

        public static int Max(params int[] values) { return values.Max(); }

        /// <summary>
        /// An empty list throws here, where Unity's Min and Max return 0.
        /// </summary>
        public static int Min(params int[] values) { return values.Min(); }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        // max is exclusive.
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogError(object message) { Console.WriteLine("error: " + message); }
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    // The start sets these for each frame.
    public static class Input
    {
        public static bool mouseButton;
        public static bool mouseButtonDown;
        public static bool mouseButtonUp;
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];

        /// <summary>
        /// The button number is ignored, so every button reads the same state.
        /// </summary>
        public static bool GetMouseButton(int button) { return mouseButton; }

        public static bool GetMouseButtonDown(int button) { return mouseButtonDown; }

        public static bool GetMouseButtonUp(int button) { return mouseButtonUp; }

        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index) { return touches[index]; }
    }

    public struct Ray
    {
        public Vector3 origin;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public class Camera : Component
    {
        public static Camera main
        {
            // Unity picks the camera tagged MainCamera. This gives the first shown camera.
            get { return GameObject.all.Where(g => g.activeSelf).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        // Screen and world units are the same: the ray goes straight into the screen at that point.
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray { origin = position };
        }
    }

    public static class Physics
    {
        // Hits the nearest front face of an enabled box around its object's world position.
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (GameObject g in GameObject.all.Where(g => g.activeSelf))
            {
                BoxCollider box = g.GetComponent<BoxCollider>();
                Vector3 center = g.transform.position;
                if (box != null && box.enabled && center.z - box.size.z / 2 < nearest
                    && Math.Abs(ray.origin.x - center.x) <= box.size.x / 2 && Math.Abs(ray.origin.y - center.y) <= box.size.y / 2)
                {
                    nearest = center.z - box.size.z / 2;
                    hit.collider = box;
                }
            }
            return hit.collider != null;
        }
    }

    public static class Application
    {
        public static string loadedLevelName;

        // The scene that a script asked for: the start loads it once the command is done, as the engine
        // does at the end of the frame.
        public static string levelToLoad;

        public static event Action quitting;

        public static void LoadLevel(string name) { levelToLoad = name; }

        public static void Quit()
        {
            // Only raises quitting. Unity also ends the player.
            if (quitting != null)
            {
                quitting();
            }
        }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key) { return values.GetValueOrDefault(key); }

        public static void SetInt(string key, int value) { values[key] = value; }

        public static void Save() { }

        public static void DeleteAll() { values.Clear(); }
    }
}
