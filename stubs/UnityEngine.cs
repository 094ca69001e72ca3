// Stand-in for the Unity engine's core (UnityEngine), not the engine itself: objects and components,
// the life cycle (Awake, Start, Update), coroutines, Invoke and Destroy in scaled time, and scene loads.
// The host (example/) runs it frame by frame through Engine and builds each scene it loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        static bool Alive(Object o) => !(o is null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        // A destroyed object equals null, as in the engine.
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Copies the original's object with its components, their field values and its children, and
        /// puts the copy active into the scene.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = Copy(original as GameObject ?? (original as Component).gameObject, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // The copy is always activated here, whereas Unity keeps the source's active state, so
            // an inactive source gives an inactive clone.
            copy.SetActive(true);
            return copy as T ?? copy.GetComponent<T>();
        }

        static GameObject Copy(GameObject source, Transform parent)
        {
            GameObject copy = new GameObject(source.name + (parent ? "" : "(Clone)")) { tag = source.tag, active = source.active };
            copy.transform.parent = parent;
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            foreach (Component c in source.components.Skip(1)) {
                // Fields are copied shallowly, so a copied component's references to objects
                // inside the source still point at the source. Unity redirects such references to
                // the matching parts of the clone.
                Component k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                k.awake = k.started = false;
                copy.components.Add(k);
            }
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, copy.transform);
            return copy;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            if (obj)
                Engine.After(t, null, obj.Remove);
        }

        internal virtual void Remove() { destroyed = true; }

        public static Object FindObjectOfType(Type type) => Engine.Live().FirstOrDefault(type.IsInstanceOfType);
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            components.Add(transform = new Transform { gameObject = this });
            Engine.scene.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            Engine.Wake(this);
            return c;
        }

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        /// <summary>
        /// Inactive children count here too, whereas Unity's GetComponentsInChildren without
        /// arguments skips inactive objects.
        /// </summary>
        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        /// <summary>
        /// An unknown tag gives null here, whereas Unity throws for a tag that is not defined in
        /// the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);

        internal override void Remove()
        {
            destroyed = true;
            Engine.scene.Remove(this);
            transform.parent = null;
            foreach (Component c in components)
                c.destroyed = true;
            foreach (Transform child in transform.children.ToList())
                child.gameObject.Remove();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awake, started;

        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        internal override void Remove()
        {
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled calls no OnEnable or OnDisable here, though Unity calls both.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine at once up to its first yield; Engine resumes it.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, body = routine });

        /// <summary>Calls the method after time scaled seconds, even while this object is inactive.</summary>
        public void Invoke(string methodName, float time) => Engine.After(time, this, () => Engine.Call(this, methodName));

        public static void print(object message) => Console.WriteLine(message);
    }

    public class Transform : Component
    {
        /// <summary>
        /// Position is a world value that moving a parent leaves alone, whereas Unity carries
        /// children along with their parent.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation;
        internal List<Transform> children = new List<Transform>();
        Transform up;

        public Transform parent {
            get => up;
            set {
                up?.children.Remove(this);
                up = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static int frameCount;
    }

    /// <summary>
    /// The host's handle on the engine: the scene's objects, frames of a fixed step, and the builder
    /// that makes a scene when the scripts load it.
    /// </summary>
    public static class Engine
    {
        const float step = 0.02f;
        public static Action<string> builder;
        public static readonly List<GameObject> scene = new List<GameObject>();
        internal static string loading;
        static bool building;
        static double now;
        static List<Routine> routines = new List<Routine>();
        static List<(double due, Object owner, Action act)> timers = new List<(double, Object, Action)>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double due;
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / step); i++)
                Frame();
        }

        /// <summary>Start and Update, then coroutines, Invoke and Destroy that are due, then a scene load.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            now += step * Time.timeScale;
            foreach (MonoBehaviour b in Live().OfType<MonoBehaviour>().ToList()) {
                if (!b || !b.enabled || !b.gameObject.activeInHierarchy)
                    continue;
                if (!b.started) {
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator routine)
                        b.StartCoroutine(routine);
                }
                Call(b, "Update");
            }
            foreach (Routine r in routines.Where(r => now + 1e-6 >= r.due).ToList())
                Resume(r);
            foreach (var t in timers.Where(t => now + 1e-6 >= t.due).ToList()) {
                timers.Remove(t);
                if (t.owner is null || t.owner)
                    t.act();
            }
            if (loading != null)
                Load();
        }

        /// <summary>Takes an object out of the scene, children too, so that it serves as a prefab.</summary>
        public static GameObject Prefab(GameObject g)
        {
            foreach (Transform t in g.GetComponentsInChildren<Transform>())
                scene.Remove(t.gameObject);
            return g;
        }

        static void Load()
        {
            string name = loading;
            loading = null;
            foreach (GameObject g in scene.ToList())
                g.Remove();
            routines.Clear();
            timers.Clear();
            SceneManagement.SceneManager.active.name = name;
            building = true;
            builder(name);
            building = false;
            foreach (GameObject g in scene.ToList())
                Wake(g);
        }

        internal static IEnumerable<Component> Live() => scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components);

        /// <summary>Awake, once, for each component of an object that is active in the scene, children too.</summary>
        internal static void Wake(GameObject g)
        {
            if (building || !g.activeInHierarchy || !scene.Contains(g))
                return;
            foreach (Component c in g.components.Where(c => !c.awake).ToList()) {
                c.awake = true;
                Call(c, "Awake");
            }
            foreach (Transform child in g.transform.children.ToList())
                Wake(child.gameObject);
        }

        internal static void Resume(Routine r)
        {
            routines.Remove(r);
            if (!r.owner || !r.owner.gameObject.activeInHierarchy || !r.body.MoveNext())
                return;
            r.due = now + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
            routines.Add(r);
        }

        internal static void After(float seconds, Object owner, Action act) => timers.Add((now + seconds, owner, act));

        internal static object Call(object target, string method) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);
    }
}
