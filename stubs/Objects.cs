// Plain stand-in for the Unity engine, not Unity: objects, components and the transform hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        // The object goes at the end of the frame.
        public static void Destroy(Object o) => Engine.toDestroy.Add(o);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy && !Engine.loading) Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this, name = name };
            components.Add(c);
            if (c is not Transform && activeInHierarchy && !Engine.loading) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() =>
            !activeInHierarchy ? new T[0] : components.OfType<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();

        public bool CompareTag(string t) => tag == t;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public bool CompareTag(string t) => gameObject.CompareTag(t);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
            set => localPosition = parent == null ? value : Divide(Quaternion.Inverse(parent.rotation) * (value - parent.position), parent.lossyScale);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);

        // Keeps the world position, rotation and scale.
        public void SetParent(Transform newParent)
        {
            Vector3 p = position, s = lossyScale;
            Quaternion r = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            position = p;
            rotation = r;
            localScale = parent == null ? s : Divide(s, parent.lossyScale);
        }

        static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy && o.CompareTag("MainCamera"))
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public class Mesh : Object { }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public void SetTextureOffset(string property, Vector2 offset) => offsets[property] = offset;
        public Vector2 GetTextureOffset(string property) => offsets.TryGetValue(property, out Vector2 o) ? o : new Vector2(0, 0);
    }

    public class MeshRenderer : Component
    {
        public Material material = new Material();
    }

    public static class Debug
    {
        public static void Log(object message) => System.Diagnostics.Trace.WriteLine(message);
        /// <summary>
        /// Draws nothing, where Unity draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public static class Application
    {
        static string dataPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
        public static bool quitting;

        // A folder the host can set; it exists once read, as Unity's does.
        public static string persistentDataPath
        {
            get { System.IO.Directory.CreateDirectory(dataPath); return dataPath; }
            set => dataPath = value;
        }
        /// <summary>
        /// Only sets the flag, where Unity's Quit closes the running player.
        /// </summary>
        public static void Quit() => quitting = true;
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Time
    {
        public const float frameTime = 0.02f;
        /// <summary>
        /// Writable here, where Unity's Time.time is read-only.
        /// </summary>
        public static float time;
        public static float timeScale = 1;
        /// <summary>
        /// A fixed 0.02 seconds scaled by timeScale, where Unity measures each frame's real time. A
        /// time scale of 0 makes it 0.
        /// </summary>
        public static float deltaTime => frameTime * timeScale;
    }

    public enum KeyCode { W, A, S, D, E, Space, LeftShift, Mouse0 }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();
        static float mouseX, mouseY;

        // Set by the host before it runs frames.
        public static void Set(IEnumerable<KeyCode> keys, float x, float y)
        {
            held = new HashSet<KeyCode>(keys);
            mouseX = x;
            mouseY = y;
        }

        internal static void EndFrame() => last = new HashSet<KeyCode>(held);

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !last.Contains(key);
        /// <summary>
        /// Only the two mouse axes exist here. Any other name gives 0, where Unity throws for an
        /// axis that is not set up.
        /// </summary>
        public static float GetAxis(string axis) => axis == "Mouse X" ? mouseX : axis == "Mouse Y" ? mouseY : 0;
        /// <summary>
        /// The same as GetAxis, while Unity's GetAxis smooths keyboard axes and GetAxisRaw does
        /// not.
        /// </summary>
        public static float GetAxisRaw(string axis) => GetAxis(axis);
    }
}
