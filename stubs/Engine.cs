// Stand-in for the Unity engine's object model, player loop and scene loading: the engine cannot run
// here. Message methods are found by reflection, as the engine does. The host registers the scene
// loaders and runs the frames through Engine, which the engine itself does not have.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Copies the object with its children and components. Fields that point inside the
        /// original point into the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Copy(original, null, copies);
            copy.name += "(Clone)";
            foreach (var component in copies.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (var type = component.GetType(); type != typeof(Object); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(component) is Object value && copies.TryGetValue(value, out var inCopy))
                            field.SetValue(component, inCopy);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (!Engine.loading) Engine.Wake(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies every field, private ones included, and shares lists and
                // arrays with the original; Unity's Instantiate copies only serialized fields and
                // gives serialized lists and arrays copies of their own.
                var clone = (Component)component.MemberwiseClone();
                clone.awoken = clone.started = false;
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (var child in original.transform.children) Copy(child.gameObject, copy.transform, copies);
            return copy;
        }

        /// <summary>
        /// Removes the object at the end of the frame; its coroutines and tweens stop.
        /// </summary>
        public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string works as a tag here, and FindWithTag gives null for an unknown one; Unity
        /// throws for tags not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>
        /// A new object joins the loaded scene.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string tag) => this.tag == tag;
        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        public T GetComponent<T>()
        {
            foreach (var component in components) if (component is T found) return found;
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (!Engine.loading) Engine.Wake(component);
            return component;
        }

        /// <summary>
        /// Deactivating calls no OnDisable here, and Remove calls none before OnDestroy, unlike
        /// Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            bool waking = value && !activeSelf;
            activeSelf = value;
            if (waking && !Engine.loading) Engine.Wake(this);
        }

        /// <summary>
        /// A message no component handles is ignored silently, where Unity's SendMessage logs an
        /// error by default.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var component in components.ToArray()) Engine.Call(component, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, started;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it calls neither OnEnable nor OnDisable, unlike Unity's enabled
        /// property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            // Parent scale is ignored: world position uses only the parent's position and
            // rotation, where Unity also applies the parent's scale.
            get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent is null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 oldPosition = position;
            Quaternion oldRotation = rotation;
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = oldPosition;
                rotation = oldRotation;
            }
        }

        /// <summary>
        /// Inactive objects are searched too, while Unity's GetComponentInChildren skips them
        /// unless asked to include them.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            foreach (var g in Engine.Tree(gameObject)) if (g.GetComponent<T>() is T found) return found;
            return default;
        }
    }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        /// <summary>
        /// Engine.Frame sets this to 0.02 s times timeScale each frame, where Unity measures the
        /// real frame time.
        /// </summary>
        public static float deltaTime { get; internal set; }
        public static float timeSinceLevelLoad => (float)Engine.clock;
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.Say($"quit");
            Engine.quit = true;
        }
    }

    public class RangeAttribute : System.Attribute { public RangeAttribute(float min, float max) { } }
    public class HeaderAttribute : System.Attribute { public HeaderAttribute(string header) { } }
    public class HideInInspector : System.Attribute { }

    /// <summary>
    /// The host's side: scene loaders, the scene's objects and the frame loop, one fixed step of
    /// 0.02 s a frame.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static bool quit;
        internal static bool loading;
        internal static double clock;
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly Dictionary<int, System.Action> scenes = new Dictionary<int, System.Action>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double until;
        }

        public static void Register(int index, System.Action build) => scenes[index] = build;

        /// <summary>
        /// Takes an object and its children out of the scene, to be copied by Instantiate.
        /// </summary>
        public static GameObject Prefab(GameObject root)
        {
            foreach (var g in Tree(root)) objects.Remove(g);
            return root;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)System.Math.Round(seconds / Time.fixedDeltaTime); i > 0 && !quit; i--) Frame();
        }

        public static void Frame()
        {
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            clock += Time.deltaTime;
            foreach (var c in Live<Component>()) if (!c.started && On(c))
            {
                c.started = true;
                Call(c, "Start");
            }
            // FixedUpdate and physics run exactly once a frame while timeScale is above zero;
            // Unity runs as many fixed steps as the scaled elapsed time calls for.
            if (Time.timeScale > 0)
            {
                Each("FixedUpdate");
                Physics.Step();
            }
            Each("Update");
            foreach (var r in routines.ToArray())
                if (r.owner == null || (clock + 1e-6 >= r.until && !Step(r))) routines.Remove(r);
            LeanTween.Step();
            Each("LateUpdate");
            foreach (var g in doomed.ToArray()) Remove(g);
            doomed.Clear();
        }

        internal static void Load(int index)
        {
            foreach (var g in objects.ToArray()) Remove(g);
            Say($"scene loaded: {index}");
            clock = 0;
            loading = true;
            scenes[index]();
            loading = false;
            foreach (var c in Live<Component>()) Wake(c);
        }

        internal static void Say(System.FormattableString line) => System.Console.WriteLine(System.FormattableString.Invariant(line));

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (var child in root.transform.children.ToArray())
                foreach (var g in Tree(child.gameObject)) yield return g;
        }

        internal static List<T> Live<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        static bool On(Component c) => !c.destroyed && c.gameObject.activeInHierarchy && !(c is Behaviour b && !b.enabled);

        static void Each(string message)
        {
            foreach (var c in Live<Component>()) if (On(c)) Call(c, message);
        }

        internal static void Call(Component c, string message, object argument = null)
        {
            var key = (c.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { argument }, null);
        }

        internal static void Wake(GameObject root)
        {
            foreach (var g in Tree(root).ToList()) foreach (var c in g.components.ToArray()) Wake(c);
        }

        // Awake once, then OnEnable each time the component becomes active.
        internal static void Wake(Component c)
        {
            if (!c.gameObject.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (On(c)) Call(c, "OnEnable");
        }

        static void Remove(GameObject root)
        {
            foreach (var g in Tree(root).ToList())
            {
                g.destroyed = true;
                objects.Remove(g);
                foreach (var c in g.components)
                {
                    if (c.awoken) Call(c, "OnDestroy");
                    c.destroyed = true;
                }
            }
            root.transform.parent?.children.Remove(root.transform);
        }

        // The first step runs at once; a WaitForSeconds holds the next one for that much scaled time.
        internal static void Resume(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            if (Step(routine)) routines.Add(routine);
        }

        static bool Step(Routine routine)
        {
            if (!routine.steps.MoveNext()) return false;
            routine.until = clock + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Loads at once inside the call, while Unity completes the load in the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.Load(sceneBuildIndex);
    }
}
