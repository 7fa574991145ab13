// Plain stand-in for the Unity engine, not Unity: the scenes and the frame loop that the host runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static bool loading;
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        public static IEnumerable<GameObject> Objects => objects;

        // Sets a serialized field the way a scene or the Inspector does.
        public static void Set(object target, string field, object value) => Field(target, field).SetValue(target, value);

        internal static FieldInfo Field(object target, string field) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        // One frame in Unity's order.
        public static void Step()
        {
            SceneManager.LoadPending();
            Time.time += Time.deltaTime;
            var behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours)
                if (Running(b) && !b.started) { b.started = true; Send(b, "Start"); }
            foreach (var b in behaviours)
                if (Running(b) && b.started) Send(b, "Update");
            foreach (var c in objects.SelectMany(o => o.components).ToList())
            {
                if (c is Animator a && Running(a)) a.Step(Time.deltaTime);
                if (c is NavMeshAgent n && Running(n)) n.Step(Time.deltaTime);
                if (c is Rigidbody r && c.gameObject.activeInHierarchy) r.Step(Time.deltaTime);
            }
            Triggers();
            Input.EndFrame();
            foreach (var o in toDestroy.OfType<GameObject>().ToList()) Remove(o);
            toDestroy.Clear();
        }

        static bool Running(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        internal static void Clear()
        {
            foreach (var o in objects.ToList()) Remove(o);
            contacts.Clear();
        }

        /// <summary>
        /// The object and its children are only marked destroyed. Their scripts get no OnDisable or
        /// OnDestroy, unlike Unity, which calls both.
        /// </summary>
        static void Remove(GameObject o)
        {
            foreach (var t in o.transform.children.ToList()) Remove(t.gameObject);
            o.transform.parent?.children.Remove(o.transform);
            o.destroyed = true;
            o.components.ForEach(c => c.destroyed = true);
            objects.Remove(o);
        }

        internal static void Wake(GameObject o)
        {
            if (!o.activeInHierarchy) return;
            foreach (var c in o.components.ToList()) Wake(c);
            foreach (var t in o.transform.children.ToList()) Wake(t.gameObject);
        }

        internal static void Wake(Component c)
        {
            if (c is AudioSource a && a.playOnAwake && a.clip) a.Play();
            if (c is not MonoBehaviour m) return;
            if (!m.awoken) { m.awoken = true; Send(m, "Awake"); }
            if (m.enabled) Send(m, "OnEnable");
        }

        // Calls the named message on every script of the object, as SendMessage does.
        internal static void SendMessage(GameObject o, string message, params object[] args)
        {
            foreach (var m in o.components.OfType<MonoBehaviour>().ToList()) Send(m, message, args);
        }

        static void Send(MonoBehaviour m, string message, params object[] args)
        {
            if (m.destroyed) return;
            MethodInfo method = m.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { method?.Invoke(m, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static IEnumerable<Collider> Colliders() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Collider>().Where(c => c.enabled).ToList();

        // OnTriggerEnter, OnTriggerStay and OnTriggerExit from overlapping boxes where one is a trigger.
        static void Triggers()
        {
            var all = Colliders().ToList();
            var now = new HashSet<(Collider, Collider)>();
            // Any overlapping pair where one collider is a trigger gets trigger messages here,
            // with no Rigidbody needed. Unity needs a Rigidbody or CharacterController on one of
            // the two.
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].gameObject != all[j].gameObject && all[i].Overlaps(all[j]))
                        now.Add((all[i], all[j]));
            foreach (var (a, b) in now)
            {
                string message = contacts.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                SendMessage(a.gameObject, message, b);
                SendMessage(b.gameObject, message, a);
            }
            foreach (var (a, b) in contacts)
                if (!now.Contains((a, b)) && a && b)
                {
                    SendMessage(a.gameObject, "OnTriggerExit", b);
                    SendMessage(b.gameObject, "OnTriggerExit", a);
                }
            contacts = now;
        }
    }

}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static Scene active;
        static int pending = -1;

        public static event Action<Scene> sceneLoaded;

        // The host registers the scenes in build order with the code that builds their objects.
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        public static void Reset()
        {
            scenes.Clear();
            Engine.Clear();
            pending = -1;
            sceneLoaded = null;
            Time.time = 0;
            Time.timeScale = 1;
        }

        public static Scene GetActiveScene() => active;

        public static void LoadScene(int buildIndex) => pending = buildIndex;
        public static void LoadScene(string name) => pending = scenes.FindIndex(s => s.name == name);

        internal static void LoadPending()
        {
            if (pending < 0) return;
            int index = pending;
            pending = -1;
            Engine.Clear();
            active = new Scene { name = scenes[index].name, buildIndex = index };
            Engine.loading = true;
            try { scenes[index].build(); }
            finally { Engine.loading = false; }
            foreach (var o in Engine.objects.Where(o => o.transform.parent == null).ToList()) Engine.Wake(o);
            sceneLoaded?.Invoke(active);
        }
    }
}
