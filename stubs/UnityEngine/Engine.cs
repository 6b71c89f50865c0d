// Stand-in for the Unity engine's objects, lifecycle, frames and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        static (string name, Action build)[] Scenes;
        public static List<GameObject> objects = new();
        public static bool quit;
        internal record Timer(double at, MonoBehaviour owner, string name, Action act);
        internal static List<Timer> timers = new();
        internal static List<(MonoBehaviour owner, IEnumerator e)> coroutines = new();
        internal static List<GameObject> destroys = new();
        internal static double time;
        static bool building;
        static int pending = -1;
        static AsyncOperation op;

        public static void Boot((string, Action)[] scenes)
        {
            objects.ToList().ForEach(DestroyNow);
            timers.Clear(); coroutines.Clear(); destroys.Clear();
            Scenes = scenes; time = 0; Time.timeScale = 1; quit = false; pending = -1;
            Load(0);
        }

        public static void Prefab(GameObject g) => objects.Remove(g);

        public static void Frame()
        {
            time += Time.deltaTime;
            var cos = coroutines.ToList();
            Starts();
            foreach (var b in Live()) if (b.on && b.started) b.Call("Update");
            Starts();
            foreach (var t in timers.Where(t => t.at <= time + 1e-6).ToList())
                if (timers.Remove(t) && (t.owner is null || !t.owner.gameObject.destroyed)) t.act();
            // Each live coroutine advances exactly one step per frame, whatever it yields. Unity
            // honours yield instructions such as WaitForSeconds.
            foreach (var c in cos)
                if (c.owner.gameObject.destroyed || !Try(c.e.MoveNext)) coroutines.Remove(c);
            var d = destroys.ToList(); destroys.Clear(); d.ForEach(DestroyNow);
            if (pending >= 0) { Load(pending); op.isDone = true; }
            Input.mouseDown = Input.mouseHeld = Input.mouseUp = false;
            Input.keyDown = Input.keyUp = null;
            Input.touches = new Touch[0];
        }

        static List<MonoBehaviour> Live() => objects.SelectMany(o => o.comps.OfType<MonoBehaviour>()).Where(b => b.on).ToList();

        static void Starts()
        {
            foreach (var b in Live()) if (b.on && !b.started) { b.started = true; b.Call("Start"); }
        }

        internal static T Try<T>(Func<T> f)
        {
            try { return f(); }
            catch (Exception e)
            {
                var x = e is TargetInvocationException t ? t.InnerException : e;
                Console.WriteLine(x.GetType().Name + ": " + x.Message);
                return default;
            }
        }

        internal static AsyncOperation Request(int i)
        {
            pending = i;
            return op = new AsyncOperation();
        }

        internal static int Index(string name) => Array.FindIndex(Scenes, s => s.name == name);

        static void Load(int i)
        {
            pending = -1;
            objects.Where(g => !g.kept && g.transform.parent == null).ToList().ForEach(DestroyNow);
            Application.loadedLevel = i;
            building = true;
            Scenes[i].build();
            building = false;
            objects.Where(g => g.transform.parent == null).ToList().ForEach(Refresh);
        }

        internal static void Refresh(GameObject g)
        {
            if (building) return;
            foreach (var b in g.comps.OfType<MonoBehaviour>().ToList())
            {
                bool on = b.enabled && g.activeInHierarchy && objects.Contains(g);
                if (on == b.on) continue;
                b.on = on;
                // Awake waits until the component is also enabled. Unity calls Awake once the
                // GameObject is active, even while the script is disabled.
                if (on && !b.awake) { b.awake = true; b.Call("Awake"); }
                b.Call(on ? "OnEnable" : "OnDisable");
            }
            foreach (var c in g.transform.children.ToList()) Refresh(c.gameObject);
        }

        static void DestroyNow(GameObject g)
        {
            if (g.destroyed) return;
            foreach (var c in g.transform.children.ToList()) DestroyNow(c.gameObject);
            // Destroying sends only OnDisable. OnDestroy is never called here, unlike in Unity.
            foreach (var b in g.comps.OfType<MonoBehaviour>()) if (b.on) { b.on = false; b.Call("OnDisable"); }
            g.destroyed = true;
            objects.Remove(g);
            g.transform.SetParent(null);
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Dead(Object o) => o is null || o.destroyed || o is Component c && c.gameObject.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);

        public static GameObject Instantiate(GameObject original) => Instantiate(original, original.transform.position, original.transform.rotation);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var c = Clone(original, null, map);
            c.name = original.name + "(Clone)";
            c.transform.position = position;
            c.transform.rotation = rotation;
            foreach (var b in map.Values.OfType<MonoBehaviour>())
                foreach (var f in b.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (f.GetValue(b) is Object v && map.TryGetValue(v, out var n)) f.SetValue(b, n);
            Engine.Refresh(c);
            return c;
        }

        static GameObject Clone(GameObject o, Transform parent, Dictionary<Object, Object> map)
        {
            var c = new GameObject(o.name) { tag = o.tag, activeSelf = o.activeSelf };
            c.transform.SetParent(parent);
            c.transform.position = o.transform.position;
            map[o] = c;
            map[o.transform] = c.transform;
            foreach (var k in o.comps)
            {
                // MemberwiseClone shares reference fields such as arrays and lists between the
                // original and the clone. Only references to Objects inside the cloned tree are
                // remapped. Unity's Instantiate copies serialized data.
                var n = (Component)k.MemberwiseClone();
                n.gameObject = c;
                if (n is MonoBehaviour m) m.on = m.awake = m.started = false;
                c.comps.Add(n);
                map[k] = n;
            }
            foreach (var ch in o.transform.children) Clone(ch.gameObject, c.transform, map);
            return c;
        }

        public static void Destroy(GameObject obj, float t = 0)
        {
            if (t > 0) Engine.timers.Add(new(Engine.time + t, null, null, () => Engine.destroys.Add(obj)));
            else Engine.destroys.Add(obj);
        }

        public static void DontDestroyOnLoad(GameObject obj) => obj.kept = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform;
        internal List<Component> comps = new();
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            comps.Add(c);
            Engine.Refresh(this);
            return c;
        }

        public T GetComponent<T>() where T : class => comps.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() where T : class => comps.OfType<T>().ToArray();
        public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public void SendMessage(string methodName, params object[] args)
        {
            // A method that no component defines is skipped silently, and any number of arguments
            // is passed. Unity's SendMessage takes at most one value and, by default, logs an
            // error when no receiver exists.
            foreach (var b in comps.OfType<MonoBehaviour>().ToList()) b.Call(methodName, args);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public override string ToString() => GetType().Name;
    }

    public class Transform : Component
    {
        internal List<Transform> children = new();
        public Transform parent { get; private set; }
        public Vector3 position;
        public Quaternion rotation;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled { get => isEnabled; set { isEnabled = value; Engine.Refresh(gameObject); } }
        public override string ToString() => GetType().Name + (isEnabled ? "" : " (off)");
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool on;
        internal bool awake, started;

        public void Invoke(string methodName, float time) => Engine.timers.Add(new(Engine.time + time, this, methodName, () => Call(methodName)));
        public void CancelInvoke() => Engine.timers.RemoveAll(t => ReferenceEquals(t.owner, this));
        public void CancelInvoke(string methodName) => Engine.timers.RemoveAll(t => ReferenceEquals(t.owner, this) && t.name == methodName);

        public void StartCoroutine(string methodName, object value)
        {
            if (Call(methodName, value) is IEnumerator e && Engine.Try(e.MoveNext)) Engine.coroutines.Add((this, e));
        }

        internal object Call(string m, params object[] args) =>
            Engine.Try(() => GetType().GetMethod(m, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args));
    }
}
