// Stand-in for the Unity engine, which can't be had here: a plain runtime for the game's scripts
// with only the types and members that src/ and the start call. No renderer, no sound device and
// no real physics: colliders are spheres, and an object out of the camera's range is invisible.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    public class SerializeField : Attribute { }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    /// <summary>
    /// Only Escape exists, so any other key name fails Enum.Parse. Unity's KeyCode has a member for
    /// every key.
    /// </summary>
    public enum KeyCode { Escape }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
        public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => (N.Vector3)a + (N.Vector3)b;
        public static Vector3 operator -(Vector3 a, Vector3 b) => (N.Vector3)a - (N.Vector3)b;
        public static Vector3 operator -(Vector3 a) => -(N.Vector3)a;
        public static Vector3 operator *(Vector3 a, float d) => (N.Vector3)a * d;
        public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a, b);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => N.Vector3.Lerp(a, b, Mathf.Clamp01(t));
        public static Vector3 MoveTowards(Vector3 a, Vector3 b, float step)
        {
            float d = Distance(a, b);
            return d <= step ? b : a + (b - a) * (step / d);
        }
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Quaternion
    {
        internal N.Quaternion q;
        public static Quaternion identity => new Quaternion { q = N.Quaternion.Identity };
        public static Quaternion Euler(float x, float y, float z) =>
            new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad) };
        public static Quaternion Inverse(Quaternion r) => new Quaternion { q = N.Quaternion.Inverse(r.q) };
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { q = a.q * b.q };
        public static Vector3 operator *(Quaternion a, Vector3 v) => N.Vector3.Transform(v, a.q);
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180;
        public static int RoundToInt(float f) => (int)MathF.Round(f);
        public static float Clamp01(float f) => Math.Clamp(f, 0, 1);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 1, so every run draws the same sequence. Unity's generator is seeded
        /// differently on each start.
        /// </summary>
        static System.Random r = new System.Random(1);
        public static int Range(int min, int max) => r.Next(min, max);
        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(r.NextSingle() * 2 - 1, r.NextSingle() * 2 - 1, r.NextSingle() * 2 - 1);
                while (v.x * v.x + v.y * v.y + v.z * v.z > 1);
                return v;
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime, time;
        public static int frameCount;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary and are lost when the process ends. Unity writes
        /// PlayerPrefs to storage that outlasts the run.
        /// </summary>
        static Dictionary<string, object> saved = new Dictionary<string, object>();
        public static int GetInt(string key, int otherwise = 0) => saved.GetValueOrDefault(key) is int i ? i : otherwise;
        public static float GetFloat(string key, float otherwise = 0) => saved.GetValueOrDefault(key) is float f ? f : otherwise;
        public static void SetInt(string key, int value) => saved[key] = value;
        public static void SetFloat(string key, float value) => saved[key] = value;
        public static void DeleteAll() => saved.Clear();
    }

    public static class Input
    {
        /// <summary>
        /// Only one pending key is held, so a second Press before the first is read replaces it.
        /// Unity tracks every key separately.
        /// </summary>
        static KeyCode key;
        static int down = -1;
        /// <summary>The host presses a key: it goes down in the next frame and comes up in the one after.</summary>
        public static void Press(KeyCode k) { key = k; down = Time.frameCount + 1; }
        public static bool GetKeyDown(KeyCode k) => k == key && Time.frameCount == down;
        public static bool GetKeyUp(KeyCode k) => k == key && Time.frameCount == down + 1;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        /// <summary>
        /// The body is empty and draws nothing, where Unity draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public static class Application
    {
        internal static Dictionary<object, (string name, Action build)> scenes = new Dictionary<object, (string, Action)>();
        public static string loadedLevelName;
        public static bool isPlaying = true;
        /// <summary>The host registers a scene by build index and name, with what builds it.</summary>
        public static void AddScene(int index, string name, Action build) => scenes[index] = scenes[name] = (name, build);
        public static void LoadLevel(object level) => Engine.next = level;
        public static void LoadLevelAsync(object level) => Engine.next = level;
        public static void Quit() { isPlaying = false; Debug.Log("Application.Quit"); }
    }

    public class Object
    {
        public virtual string name { get; set; }
        public static void Destroy(Object obj, float t = 0)
        {
            // The cast means passing a component throws InvalidCastException here. Unity destroys
            // just that component.
            GameObject g = (GameObject)obj;
            if (t <= 0) Engine.dying.Add(g);
            else Engine.Later(t, null, () => Engine.dying.Add(g));
        }
        public static T[] FindObjectsOfType<T>() =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        /// <summary>Copies the object with its children and components; references inside the copy point at the copy.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<object, object>();
            bool wasLoading = Engine.loading;
            Engine.loading = true;
            GameObject copy = Copy((original as GameObject) ?? ((Component)(object)original).gameObject, null, map);
            foreach (var (from, to) in map.ToList())
            {
                if (from is Transform || from is GameObject) continue;
                for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(from);
                        f.SetValue(to, v is Object && map.ContainsKey(v) ? map[v] : v);
                    }
                if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            }
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.loading = wasLoading;
            copy.Sync();
            return (T)map[original];
        }
        static GameObject Copy(GameObject from, Transform parent, Dictionary<object, object> map)
        {
            var to = new GameObject(from.name) { tag = from.tag, activeSelf = from.activeSelf };
            map[from] = to;
            map[from.transform] = to.transform;
            to.transform.p = parent;
            parent?.children.Add(to.transform);
            to.transform.localPosition = from.transform.localPosition;
            to.transform.localRotation = from.transform.localRotation;
            foreach (Component c in from.components.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = to;
                to.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in from.transform.children) Copy(child.gameObject, to.transform, map);
            return to;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        /// <summary>Stand-in only: a prefab asset, outside the scene; it never runs, its copies do.</summary>
        public bool isPrefab;
        internal bool destroyed, visible;
        internal List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy =>
            activeSelf && !destroyed && !isPrefab && (transform.p == null || transform.p.gameObject.activeInHierarchy);
        public GameObject(string name)
        {
            this.name = name;
            components.Add(transform = new Transform { gameObject = this });
            Engine.objects.Add(this);
        }
        public void SetActive(bool value) { activeSelf = value; Sync(); }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            Sync();
            return c;
        }
        public void BroadcastMessage(string method, SendMessageOptions options)
        {
            int received = Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Count(c => c.Send(method));
            if (received == 0 && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + method + " has no receiver!");
        }
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        internal List<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this).ToList();
        /// <summary>Brings each behaviour of the object and its children in line with its state: Awake, OnEnable, OnDisable.</summary>
        internal void Sync()
        {
            if (Engine.loading) return;
            foreach (GameObject g in Tree())
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList()) b.Sync();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.Tree().SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
        internal MethodInfo Method(string name) => GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        internal bool Send(string name, params object[] args)
        {
            MethodInfo m = Method(name);
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
            return m != null;
        }
    }

    public class Behaviour : Component
    {
        bool on = true;
        internal bool awoken, live, started;
        public bool enabled { get => on; set { on = value; gameObject.Sync(); } }
        internal void Sync()
        {
            if (gameObject.activeInHierarchy && !awoken) { awoken = true; Send("Awake"); }
            if ((gameObject.activeInHierarchy && on) != live) { live = !live; Send(live ? "OnEnable" : "OnDisable"); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);
        public void Invoke(string method, float time) => Engine.Later(time, this, () => Send(method));
        public void StartCoroutine(string method) => Step((IEnumerator)Method(method).Invoke(this, null));
        void Step(IEnumerator routine)
        {
            if (routine.MoveNext()) Engine.Later((routine.Current as WaitForSeconds)?.seconds ?? 0, this, () => Step(routine));
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        internal Transform p;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        /// <summary>Setting it keeps the world position and rotation.</summary>
        public Transform parent
        {
            get => p;
            set
            {
                Vector3 at = position;
                Quaternion turn = rotation;
                p?.children.Remove(this);
                p = value;
                p?.children.Add(this);
                position = at;
                rotation = turn;
            }
        }
        public Vector3 position
        {
            get => p == null ? localPosition : p.position + p.rotation * localPosition;
            set => localPosition = p == null ? value : Quaternion.Inverse(p.rotation) * (value - p.position);
        }
        public Quaternion rotation
        {
            get => p == null ? localRotation : p.rotation * localRotation;
            set => localRotation = p == null ? value : Quaternion.Inverse(p.rotation) * value;
        }
        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
        public void Translate(Vector3 v) => position = position + TransformDirection(v);
        public Vector3 TransformDirection(Vector3 v) => rotation * v;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, farClipPlane = 1000;
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public class Rigidbody : Component { public bool isKinematic; }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> parameters;
        /// <summary>
        /// SetBool only stores the value and SetTrigger only prints the name. No state machine
        /// runs, unlike Unity's Animator, which drives animation from them.
        /// </summary>
        public void SetBool(string name, bool value) => (parameters ??= new Dictionary<string, bool>())[name] = value;
        public void SetTrigger(string name) => Debug.Log(gameObject.name + " animation: " + name);
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool mute;
        /// <summary>
        /// A muted source prints nothing here. In Unity, a muted source still starts playing, only
        /// silently.
        /// </summary>
        public void Play() { if (!mute && live) Debug.Log("sound: " + name); }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public float Evaluate(float t)
        {
            for (int i = 1; i < keys.Length; i++)
                if (t < keys[i].time) return Mathf.Lerp(keys[i - 1].value, keys[i].value, (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return keys[^1].value;
        }
    }

    public struct RaycastHit { public Collider collider; }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        /// <summary>The nearest collider along the ray, leaving out any that the ray starts inside.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                Vector3 to = c.transform.position - origin;
                float along = N.Vector3.Dot(to, direction), r2 = c.radius * c.radius, away2 = N.Vector3.Dot(to, to), off2 = away2 - along * along;
                float at = along - MathF.Sqrt(r2 - off2);
                if (away2 >= r2 && off2 <= r2 && at >= 0 && at <= maxDistance) { maxDistance = at; hit.collider = c; }
            }
            return hit.collider != null;
        }
        /// <summary>OnTriggerEnter goes to both objects when two colliders begin to overlap and one is a trigger.</summary>
        internal static void Step()
        {
            Collider[] all = Object.FindObjectsOfType<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    if ((a.isTrigger || b.isTrigger) && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius
                        && now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        foreach (Component c in a.gameObject.components.ToList()) c.Send("OnTriggerEnter", b);
                        foreach (Component c in b.gameObject.components.ToList()) c.Send("OnTriggerEnter", a);
                    }
                }
            touching = now;
        }
    }

    /// <summary>Stand-in only: the host's side of the engine, that loads scenes and runs the frames.</summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static HashSet<GameObject> dying = new HashSet<GameObject>();
        internal static bool loading;
        internal static object next;
        static List<(float due, int frame, MonoBehaviour owner, Action run)> timers = new List<(float, int, MonoBehaviour, Action)>();

        internal static void Later(float seconds, MonoBehaviour owner, Action run) => timers.Add((Time.time + seconds, Time.frameCount, owner, run));

        /// <summary>Ends the current scene's objects, then builds the scene asked for and wakes it.</summary>
        public static void Load(object scene)
        {
            var (name, build) = Application.scenes[scene];
            foreach (GameObject g in objects.ToList()) { g.destroyed = true; g.Sync(); }
            objects.Clear();
            dying.Clear();
            timers.Clear();
            next = null;
            Application.loadedLevelName = name;
            loading = true;
            build();
            loading = false;
            foreach (GameObject g in objects.ToList()) g.Sync();
        }

        /// <summary>One frame at 60 a second: Start, triggers, Update, visibility, timers, destroys, then a pending load.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = Time.timeScale / 60;
            Time.time += Time.deltaTime;
            List<Behaviour> running = Object.FindObjectsOfType<Behaviour>().Where(b => b.live).ToList();
            foreach (Behaviour b in running)
                if (b.live && !b.started) { b.started = true; b.Send("Start"); }
            Physics.Step();
            foreach (Behaviour b in running)
                if (b.live) b.Send("Update");
            Camera cam = Camera.main;
            foreach (GameObject g in objects.ToList())
            {
                bool seen = cam != null && g.activeInHierarchy && Vector3.Distance(g.transform.position, cam.transform.position) < cam.farClipPlane;
                if (g.visible && !seen) foreach (Component c in g.components.ToList()) c.Send("OnBecameInvisible");
                g.visible = seen;
            }
            for (int i = 0; i < timers.Count; i++)
            {
                var t = timers[i];
                if (t.owner?.gameObject.destroyed == true) timers.RemoveAt(i--);
                else if (Time.time >= t.due && Time.frameCount > t.frame) { timers.RemoveAt(i--); t.run(); }
            }
            foreach (GameObject g in dying.ToList())
            {
                g.transform.parent = null;
                foreach (GameObject d in g.Tree()) { d.destroyed = true; objects.Remove(d); }
                g.Sync();
            }
            dying.Clear();
            if (next != null) Load(next);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }

    public class Image : Component
    {
        float fill = 1;
        /// <summary>Kept within 0 to 1, as Unity keeps it.</summary>
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>
    /// The class is empty, so nothing is smoothed; only its enabled flag means anything here.
    /// Unity's Standard Assets effect processes the camera image.
    /// </summary>
    public class Antialiasing : UnityEngine.MonoBehaviour { }
}
