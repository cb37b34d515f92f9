// Plain stand-in for the Unity engine (namespace UnityEngine): only the types and members that the
// game's scripts, PlayerMove, MainScene and the host call, behaving as Unity does for them.
// Nothing is drawn; EngineHost.Step runs one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

// A script has a using for it. A namespace with no type in it does not reach another assembly.
namespace UnityEngine.AI
{
    internal static class NamespacePlaceholder { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);

        public float magnitude => (float)Math.Sqrt(x * x + y * y);

        public void Normalize()
        {
            float m = magnitude;
            if (m > 1e-5f) { x /= m; y /= m; }
            else { x = 0; y = 0; }
        }

        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator *(float d, Vector2 a) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);

    }

    // Only rotations about z are made, so only those are right.
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion Euler(float x, float y, float z)
        {
            double half = z * Math.PI / 360.0;
            return new Quaternion(0, 0, (float)Math.Sin(half), (float)Math.Cos(half));
        }

        internal float angleZ => (float)(Math.Atan2(z, w) * 360.0 / Math.PI);

        public Vector3 eulerAngles
        {
            get
            {
                float a = angleZ % 360f;
                if (a < 0) a += 360f;
                return new Vector3(0, 0, a);
            }
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => Euler(0, 0, a.angleZ + b.angleZ);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            double r = q.angleZ * Math.PI / 180.0;
            float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white => new Color(1, 1, 1, 1);
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        internal Object CloneRaw() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original) where T : Object
        {
            return Engine.Clone(original, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Engine.Clone(original, (position, rotation));
        }

        public static void Destroy(Object obj)
        {
            if (obj)
                Engine.toDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go)
                go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        internal bool active = true;

        public string tag = "Untagged";

        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components.Contains(typeof(RectTransform));
            transform = rect ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.objects.Add(this);
            foreach (Type t in components)
                if (t != typeof(RectTransform) && t != typeof(Transform))
                    AddComponent(t);
        }

        internal GameObject(string name, Transform t)
        {
            this.name = name;
            transform = t;
            Attach(t);
            Engine.objects.Add(this);
        }

        private void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (destroyed || active == value)
                return;
            active = value;
            Engine.SyncTree(this);
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.SyncObject(this);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed)
                    return t;
            return null;
        }

        public T GetComponentInChildren<T>() where T : class
        {
            foreach (GameObject g in Engine.Tree(this))
            {
                if (!g.activeInHierarchy)
                    continue;
                T t = g.GetComponent<T>();
                if (t != null)
                    return t;
            }
            return null;
        }

        // The first active object of that name.
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        internal bool awoken;
        internal bool started;
        internal bool enableCalled;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                Engine.SyncObject(gameObject);
            }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitFor;
        internal int readyFrame;
        internal float readyTime;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            Engine.Resume(c);
            return c;
        }

        public void StopAllCoroutines()
        {
            Engine.coroutines.RemoveAll(c => c.owner == this);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Time.time + time));
        }
    }

    public class Transform : Component
    {
        private Vector3 pos;
        private Quaternion rot = Quaternion.identity;
        private Vector3 scale = Vector3.one;
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => pos; set => pos = value; }
        public Quaternion localRotation { get => rot; set => rot = value; }
        public Vector3 localScale { get => scale; set => scale = value; }

        internal Transform root => parentTransform == null ? this : parentTransform.root;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTransform)
                return;
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
            }
            Engine.SyncTree(gameObject);
        }

        internal void Attach(Transform newParent)
        {
            parentTransform = newParent;
            newParent.children.Add(this);
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 p = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
                return new Vector3(p.x * scale.x, p.y * scale.y, p.z * scale.z);
            }
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? rot : parentTransform.rotation * rot;
            set => rot = parentTransform == null ? value : Quaternion.Euler(0, 0, value.angleZ - parentTransform.rotation.angleZ);
        }

        public Vector3 position
        {
            get => parentTransform == null ? pos : parentTransform.TransformPoint(pos);
            set => pos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 s = new Vector3(p.x * scale.x, p.y * scale.y, p.z * scale.z);
            Vector3 local = rot * s + pos;
            return parentTransform == null ? local : parentTransform.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
            Vector3 r = Quaternion.Euler(0, 0, -rot.angleZ) * (local - pos);
            return new Vector3(Div(r.x, scale.x), Div(r.y, scale.y), Div(r.z, scale.z));
        }

        private static float Div(float a, float b) => Math.Abs(b) < 1e-6f ? 0 : a / b;

        public void Rotate(Vector3 eulers)
        {
            rot = Quaternion.Euler(0, 0, rot.angleZ + eulers.z);
        }

        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }
    }

    public static class Time
    {
        internal static float frameDelta;
        internal static bool inFixedStep;
        internal static float scaledTime;
        internal static float realTime;

        public const float fixedDeltaTime = 0.02f;

        public static float timeScale = 1f;

        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta * timeScale;

        internal static float time => scaledTime;
    }

    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }

        public static float value => (float)rng.NextDouble();

        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);

    }

    public static class Debug
    {
        public static bool isDebugBuild => false;

        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogWarning(object message) { Console.WriteLine("warning: " + message); }

        public static void LogException(Exception exception) { Console.WriteLine("exception: " + exception); }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static string identifier => "com.example.game";

        public static void OpenURL(string url) { Console.WriteLine("open: " + url); }
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Input
    {
        internal static bool touching;
        internal static Vector3 touchPosition;

        public static bool GetMouseButton(int button) => button == 0 && touching;

        public static Vector3 mousePosition => touchPosition;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        private float halfWidth => orthographicSize * Screen.width / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * halfWidth, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / halfWidth + 1) / 2 * Screen.width, ((p.y - c.y) / orthographicSize + 1) / 2 * Screen.height, p.z - c.z);
        }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    // Nothing is drawn: playing shows nothing.
    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        private bool playing;
        private float startedAt;

        public AudioClip clip;
        public float volume = 1f;

        public bool isPlaying => playing && clip != null && Time.realTime - startedAt < clip.length;

        public void Play()
        {
            if (clip == null)
                return;
            playing = true;
            startedAt = Time.realTime;
            Console.WriteLine("sound: " + clip.name);
        }

        public void Stop() { playing = false; }

        public void Pause() { playing = false; }
    }

    public static class Resources
    {
        // One clip per file of the copied Resources folder, named after the file.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (typeof(T) != typeof(AudioClip) || !Directory.Exists(dir))
                return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => (T)(Object)new AudioClip { name = Path.GetFileNameWithoutExtension(f), length = WavLength(f) })
                .ToArray();
        }

        private static float WavLength(string file)
        {
            byte[] data = File.ReadAllBytes(file);
            if (data.Length < 44)
                return 0;
            int byteRate = BitConverter.ToInt32(data, 28);
            return byteRate > 0 ? (data.Length - 44) / (float)byteRate : 0;
        }
    }

    // What the host calls: one frame, a finger on the screen, and quitting.
    public static class EngineHost
    {
        public static void Step(float deltaTime) { Engine.Step(deltaTime); }

        public static void Touch(Vector3 screenPosition)
        {
            Input.touching = true;
            Input.touchPosition = screenPosition;
        }

        public static void Release() { Input.touching = false; }

        // The application quits: OnApplicationQuit, then every object goes; time starts again.
        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit", Engine.objects.ToArray());
            foreach (GameObject g in Engine.objects.ToList())
                Engine.DestroyNow(g);
            Engine.coroutines.Clear();
            Engine.invokes.Clear();
            Engine.toStart.Clear();
            Engine.toDestroy.Clear();
            Engine.contacts.Clear();
            SceneManagement.SceneManager.pending = null;
            DG.Tweening.DOTween.Clear();
            Time.timeScale = 1f;
            Time.scaledTime = 0;
            Input.touching = false;
        }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<Behaviour> toStart = new List<Behaviour>();
        internal static readonly Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int frame;
        private static float fixedTime;

        internal static void Step(float dt)
        {
            frame++;
            Time.frameDelta = dt;
            Time.realTime += dt;
            Time.scaledTime += Time.deltaTime;

            RunStarts();
            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime - 1e-5f && Time.timeScale > 0)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Broadcast("FixedUpdate", objects.ToArray());
                Physics2D.Simulate(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }

            RunStarts();
            Broadcast("Update", objects.ToArray());

            foreach (var inv in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(inv);
                if (inv.owner)
                    Call(inv.owner, inv.method);
            }

            foreach (Coroutine c in coroutines.ToList())
            {
                if (!coroutines.Contains(c) || frame < c.readyFrame || Time.time < c.readyTime)
                    continue;
                if (c.waitFor is WWW www && !www.isDone)
                    continue;
                Resume(c);
            }

            DG.Tweening.DOTween.Tick(Time.deltaTime);

            foreach (Object o in toDestroy.ToList())
                DestroyNow(o);
            toDestroy.Clear();

            SceneManagement.SceneManager.LoadPending();
        }

        internal static void Resume(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                coroutines.Remove(c);
                return;
            }
            c.waitFor = c.routine.Current;
            c.readyFrame = frame + 1;
            c.readyTime = c.waitFor is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        private static void RunStarts()
        {
            foreach (Behaviour b in toStart.ToList())
            {
                toStart.Remove(b);
                if (!b.started && b.enableCalled && !b.destroyed)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
        }

        internal static void Broadcast(string message, GameObject[] targets, params object[] args)
        {
            foreach (GameObject g in targets)
                Send(g, message, args);
        }

        internal static void Send(GameObject g, string message, params object[] args)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (!(c is MonoBehaviour b) || Find(b.GetType(), message) == null || !b.enableCalled || b.destroyed || !g.activeInHierarchy)
                    continue;
                if (!b.started && (message == "Update" || message == "FixedUpdate"))
                {
                    b.started = true;
                    Call(b, "Start");
                    if (!b.enableCalled || !g.activeInHierarchy)
                        continue;
                }
                Call(b, message, args);
            }
        }

        private static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m))
                return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            methods[(type, name)] = m;
            return m;
        }

        internal static void Call(Component target, string name, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null)
                return;
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static List<GameObject> Tree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            void Walk(Transform t)
            {
                list.Add(t.gameObject);
                foreach (Transform c in t.children.ToList())
                    Walk(c);
            }
            Walk(root.transform);
            return list;
        }

        // Brings every behaviour of the object and its children in line with its state: Awake once, then
        // OnEnable when active and enabled, OnDisable when not. Callbacks may change the tree: work on a
        // snapshot and look at each one's state again when it comes.
        internal static void SyncTree(GameObject root)
        {
            foreach (GameObject g in Tree(root))
                SyncObject(g);
        }

        internal static void SyncObject(GameObject g)
        {
            foreach (Component c in g.components.ToList())
            {
                if (!(c is Behaviour b) || b.destroyed)
                    continue;
                if (g.activeInHierarchy && !b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                bool want = g.activeInHierarchy && b.enabled && !b.destroyed;
                if (want && !b.enableCalled)
                {
                    b.enableCalled = true;
                    if (!b.started && b is MonoBehaviour)
                        toStart.Add(b);
                    Call(b, "OnEnable");
                }
                else if (!want && b.enableCalled)
                {
                    b.enableCalled = false;
                    Call(b, "OnDisable");
                }
            }
            if (!g.activeInHierarchy)
            {
                coroutines.RemoveAll(c => c.owner.gameObject == (object)g);
                foreach (Rigidbody2D body in g.components.OfType<Rigidbody2D>())
                    body.velocity = Vector2.zero;
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed)
                return;
            if (o is GameObject g)
            {
                List<GameObject> tree = Tree(g);
                g.transform.parent?.children.Remove(g.transform);
                foreach (GameObject d in tree)
                {
                    foreach (Behaviour b in d.components.OfType<Behaviour>().Where(b => b.enableCalled).ToList())
                    {
                        b.enableCalled = false;
                        Call(b, "OnDisable");
                    }
                    foreach (Behaviour b in d.components.OfType<Behaviour>().Where(b => b.awoken).ToList())
                        Call(b, "OnDestroy");
                }
                foreach (GameObject d in tree)
                {
                    d.destroyed = true;
                    foreach (Component c in d.components)
                        c.destroyed = true;
                    objects.Remove(d);
                    coroutines.RemoveAll(c => c.owner.gameObject == (object)d);
                    invokes.RemoveAll(i => i.owner.gameObject == (object)d);
                }
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                o.destroyed = true;
            }
        }

        // Instantiate: the whole tree of the original is copied, and references into it point at the copies.
        internal static T Clone<T>(T original, (Vector3 position, Quaternion rotation)? place) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<GameObject> made = new List<GameObject>();

            GameObject CopyTree(GameObject src, Transform parent)
            {
                Transform t = src.transform is RectTransform r ? new RectTransform { sizeDelta = r.sizeDelta } : new Transform();
                t.localPosition = src.transform.localPosition;
                t.localRotation = src.transform.localRotation;
                t.localScale = src.transform.localScale;
                GameObject copy = new GameObject(src.name, t) { tag = src.tag };
                copy.active = src.activeSelf;
                map[src] = copy;
                map[src.transform] = t;
                made.Add(copy);
                if (parent != null)
                {
                    t.Attach(parent);
                }
                foreach (Component c in src.components.Where(c => !(c is Transform)))
                {
                    Component cc = (Component)c.CloneRaw();
                    cc.gameObject = copy;
                    if (cc is Behaviour b)
                    {
                        b.awoken = false;
                        b.started = false;
                        b.enableCalled = false;
                    }
                    copy.components.Add(cc);
                    map[c] = cc;
                }
                foreach (Transform child in src.transform.children)
                    CopyTree(child.gameObject, t);
                return copy;
            }

            GameObject rootCopy = CopyTree(source, null);
            if (!source.name.EndsWith("(Clone)"))
                rootCopy.name = source.name + "(Clone)";
            foreach (GameObject g in made)
                foreach (Component c in g.components.Where(c => !(c is Transform)))
                    Remap(c, map);
            if (place.HasValue)
            {
                rootCopy.transform.position = place.Value.position;
                rootCopy.transform.rotation = place.Value.rotation;
            }
            SyncTree(rootCopy);
            return (T)map[original];
        }

        private static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object to))
                        f.SetValue(c, to);
                    else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    {
                        Array copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object te))
                                copy.SetValue(te, i);
                        f.SetValue(c, copy);
                    }
                    else if (v is IList list && f.FieldType.IsGenericType && typeof(Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]))
                    {
                        IList copy = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (object e in list)
                            copy.Add(e is Object eo && map.TryGetValue(eo, out Object te) ? te : e);
                        f.SetValue(c, copy);
                    }
                }
        }
    }
}
