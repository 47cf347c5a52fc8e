// Stand-in for the Unity engine (UnityEngine), not the engine itself: only the members that src/ and the
// start call. Objects, components, the frame loop (Start, Update, Invoke, coroutines in scaled time), scene
// loads, input, an orthographic camera and 2D triggers. There is no renderer: the start prints what a player
// would see.
using System;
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
        /// <summary>
        /// Only this conversion treats a destroyed object as gone; == null stays false for it here,
        /// unlike Unity, where both do.
        /// </summary>
        public static implicit operator bool(Object o) => o != null && !o.destroyed;
        internal Object Copy() => (Object)MemberwiseClone();

        // Removed at the end of the frame, as in Unity.
        public static void Destroy(Object o) => Engine.doomed.Add(o as GameObject ?? ((Component)o).gameObject);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copy = source.Clone(null);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (original is GameObject) return copy as T;
            return (T)(Object)copy.components[source.components.IndexOf((Component)(Object)original)];
        }

        /// <summary>
        /// Takes a GameObject only: a Component fails the cast here, while Unity keeps that
        /// component's object.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) => ((GameObject)o).kept = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal bool active = true, kept;
        internal List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        /// <summary>
        /// No Awake or OnEnable is ever sent here, unlike Unity, which calls Awake as the component
        /// is added.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Sends no OnEnable or OnDisable, as Unity does.
        /// </summary>
        public void SetActive(bool value) => active = value;
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        // A message to each of the object's scripts that has the method.
        internal void Send(string message, params object[] args)
        {
            foreach (var m in components.OfType<MonoBehaviour>().ToList()) m.Send(message, args);
        }

        public T GetComponentInChildren<T>() where T : Component => !activeInHierarchy ? null
            : GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        // A name, or a path of names such as "Canvas/Keyboard/Mode"; active objects only.
        public static GameObject Find(string path)
        {
            var names = path.Split('/');
            return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && Named(g.transform, names, names.Length - 1));
        }

        static bool Named(Transform t, string[] names, int i) =>
            t != null && t.gameObject.name == names[i] && (i == 0 || Named(t.parent, names, i - 1));

        internal GameObject Clone(Transform parent)
        {
            var g = new GameObject(name) { tag = tag, layer = layer, active = active };
            // Components are copied field by field, so a clone of a live script keeps its started
            // flag and gets no Start, and references to the source's own objects are not
            // redirected to the copies; Unity does both.
            g.components = components.Select(c => (Component)c.Copy()).ToList();
            foreach (var c in g.components) c.gameObject = g;
            g.transform = g.GetComponent<Transform>();
            g.transform.children = new();
            g.transform.parentTransform = null;
            g.transform.parent = parent;
            foreach (var child in transform.children) child.gameObject.Clone(g.transform);
            return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public Renderer renderer => GetComponent<Renderer>();
        public AudioSource audio => GetComponent<AudioSource>();
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
    }

    public class Transform : Component
    {
        Vector3 localPosition;
        /// <summary>
        /// Turning or scaling a parent leaves its children where they are here, unlike Unity.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new(1, 1, 1);
        internal Transform parentTransform;
        internal List<Transform> children = new();

        // Children keep their offset when their parent moves.
        public Vector3 position
        {
            get => localPosition;
            set { foreach (var c in children) c.position += value - localPosition; localPosition = value; }
        }

        public Transform parent
        {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }

        // In local space: a half turn about y reverses x.
        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal virtual void Frame() { }
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();
        internal bool started;

        /// <summary>
        /// Only Update is sent each frame; FixedUpdate and LateUpdate never are, unlike Unity.
        /// </summary>
        internal override void Frame() { if (started) Send("Update"); }

        internal object Send(string message, params object[] args)
        {
            var key = (GetType(), message);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m?.Invoke(this, args);
        }

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.timers.Add(new Timer { owner = this, at = Time.time + time, rate = repeatRate, method = methodName });
        public void CancelInvoke(string methodName) => Engine.timers.RemoveAll(t => t.owner == this && t.method == methodName);
        /// <summary>
        /// Coroutines and Invoke timers go on here while the object is inactive; Unity stops
        /// coroutines when the object is deactivated.
        /// </summary>
        public void StartCoroutine(string methodName) => Engine.Run(this, (IEnumerator)Send(methodName));
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    class Timer
    {
        public MonoBehaviour owner;
        public float at, rate;
        public int frame = Engine.frame;
        public string method;
        public IEnumerator routine;

        public void Fire()
        {
            if (routine != null) { Engine.timers.Remove(this); Engine.Run(owner, routine); return; }
            if (rate > 0) at += rate; else Engine.timers.Remove(this);
            owner.Send(method);
        }
    }

    // The engine player's loop: one call of Step is one frame.
    public static class Engine
    {
        internal static List<GameObject> objects = new(), doomed = new();
        internal static List<Timer> timers = new();
        internal static int frame;
        internal static string load;
        internal static bool quitting;
        public static bool quit;
        static HashSet<(Collider2D, Collider2D)> touching = new();

        public static void Reset()
        {
            foreach (var g in objects) g.destroyed = true;
            objects.Clear(); doomed.Clear(); timers.Clear(); touching.Clear();
            load = null; quitting = quit = false;
            Time.time = 0; Time.timeScale = 1;
            Input.axes.Clear(); Input.down.Clear();
            Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2);
        }

        public static void Load(string scene)
        {
            load = null;
            Console.WriteLine("scene " + scene);
            Application.scenes[scene]();
        }

        public static void Step(float step)
        {
            frame++;
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            var live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).ToList();
            foreach (var m in live.OfType<MonoBehaviour>())
                if (m.enabled && !m.started) { m.started = true; m.Send("Start"); }
            Triggers();
            foreach (var b in live) if (b.enabled && !b.destroyed) b.Frame();
            // Timers made in this frame wait for the next one; a repeat that fell behind catches up.
            for (Timer t; (t = timers.Where(x => x.at <= Time.time && x.frame < frame).OrderBy(x => x.at).FirstOrDefault()) != null;) t.Fire();
            while (doomed.Count > 0) { var g = doomed[0]; doomed.RemoveAt(0); Kill(g); }
            if (quitting)
            {
                quit = true;
                foreach (var g in objects.ToList()) g.Send("OnApplicationQuit");
                foreach (var g in objects.Where(g => g.transform.parent == null).ToList()) Kill(g);
                Console.WriteLine("quit");
            }
            else if (load != null)
            {
                foreach (var g in objects.Where(g => g.transform.parent == null && !g.kept).ToList()) Kill(g);
                Load(load);
            }
            Input.down.Clear();
        }

        internal static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                timers.Add(new Timer { owner = owner, routine = routine, at = Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0) });
        }

        static void Kill(GameObject g)
        {
            if (g.destroyed) return;
            foreach (var c in g.transform.children.ToList()) Kill(c.gameObject);
            g.Send("OnDestroy");
            foreach (var c in g.components) c.destroyed = true;
            g.destroyed = true;
            objects.Remove(g);
            timers.RemoveAll(t => t.owner.gameObject == g);
            g.transform.parent = null;
        }

        // A pair of enabled colliders that begins to overlap, one of them with a Rigidbody2D, tells both.
        static void Triggers()
        {
            var colliders = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if ((colliders[i].GetComponent<Rigidbody2D>() || colliders[j].GetComponent<Rigidbody2D>()) && colliders[i].Overlaps(colliders[j]))
                        now.Add((colliders[i], colliders[j]));
            foreach (var (a, b) in now.Except(touching).ToList()) { a.gameObject.Send("OnTriggerEnter2D", b); b.gameObject.Send("OnTriggerEnter2D", a); }
            touching = now;
        }
    }

    public static class Application
    {
        // The stand-in's build settings: each scene's name and the code that builds it.
        public static Dictionary<string, Action> scenes = new();
        public static void LoadLevel(string name) => Engine.load = name;
        public static void Quit() => Engine.quitting = true;
    }

    public static class Resources
    {
        public static Dictionary<string, Object> prefabs = new();
        public static Object Load(string path) => prefabs.GetValueOrDefault(path);
    }

    public static class Time
    {
        public static float deltaTime, time, timeScale = 1;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed here; Unity reports the actual screen or window size.
        /// </summary>
        public static int width = 1280, height = 720;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static Dictionary<string, float> axes = new();
        internal static HashSet<string> down = new();
        /// <summary>
        /// The typed value with no smoothing, and 0 for an axis never set; Unity smooths keyboard
        /// axes and throws for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        /// <summary>
        /// True only in a frame in which the key was pressed, since down is cleared each Step;
        /// Unity's GetKey stays true while the key is held.
        /// </summary>
        public static bool GetKey(string name) => down.Contains(name);
        public static bool GetMouseButtonDown(int button) => down.Contains("mouse" + button);
        public static string[] GetJoystickNames() => new string[0];
    }

    // Orthographic, looking down z.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);
        public float aspect => (float)Screen.width / Screen.height;

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(((p.x - c.x) / (orthographicSize * aspect) + 1) * Screen.width / 2,
                ((p.y - c.y) / orthographicSize + 1) * Screen.height / 2, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x * 2 / Screen.width - 1) * orthographicSize * aspect,
                c.y + (p.y * 2 / Screen.height - 1) * orthographicSize, c.z + p.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 p) => new(p.x * Screen.width, p.y * Screen.height, p.z);
    }

    public class Canvas : Behaviour { }
    public class Sprite : Object { }
    public class Material { public Color color = Color.white; }
    /// <summary>
    /// No gravity, velocity or collision response here: a body moves only when code moves it.
    /// </summary>
    public class Rigidbody2D : Component { }

    public class Renderer : Behaviour
    {
        public Material material = new();
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        internal Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        /// <summary>
        /// Nothing ever sets isPlaying back to false here, unlike Unity, where it turns false when
        /// the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    // Keeps the state played. Where the scene gives the clip an event, the event is sent to the object's
    // scripts each time clipLength has passed, as an animation event at the clip's end would be.
    public class Animator : Behaviour
    {
        public string state, clipEvent;
        public float clipLength;
        float played;
        public void Play(string stateName) => state = stateName;

        internal override void Frame()
        {
            if (clipEvent == null || (played += Time.deltaTime) < clipLength) return;
            played -= clipLength;
            gameObject.Send(clipEvent);
        }
    }

    public class Collider2D : Behaviour
    {
        // How far a point lies outside this shape.
        internal virtual float Gap(Vector3 p) => float.MaxValue;

        /// <summary>
        /// A box never meets a box here, and only trigger enters are sent, never stay or exit,
        /// unlike Unity.
        /// </summary>
        internal bool Overlaps(Collider2D other) => other is CircleCollider2D c ? Gap(c.transform.position) <= c.Radius
            : this is CircleCollider2D d && other.Gap(d.transform.position) <= d.Radius;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float Radius => radius * Mathf.Max(Mathf.Abs(transform.localScale.x), Mathf.Abs(transform.localScale.y));
        internal override float Gap(Vector3 p) => Mathf.Max(0, Vector2.Distance(p, transform.position) - Radius);
    }

    // Scaled by the transform and turned with its rotation.
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new(1, 1);

        internal override float Gap(Vector3 p)
        {
            var d = p - transform.position;
            float x = Mathf.Abs(Vector3.Dot(d, transform.rotation * new Vector3(1, 0, 0))) - size.x * Mathf.Abs(transform.localScale.x) / 2;
            float y = Mathf.Abs(Vector3.Dot(d, transform.rotation * new Vector3(0, 1, 0))) - size.y * Mathf.Abs(transform.localScale.y) / 2;
            return new Vector2(Mathf.Max(0, x), Mathf.Max(0, y)).magnitude;
        }
    }
}
