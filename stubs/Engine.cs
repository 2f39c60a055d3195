// Stand-in for the Unity engine, not the engine: objects, components, their life cycle, frames,
// coroutines, Resources, saved data and logging, only as far as the game's scripts use them.
// The engine's part (the example or a test) builds scenes with Engine.Build, runs frames with
// Engine.Frame and says how each named scene is built through SceneManager.Builders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Runs game scripts without the engine. Every GameObject registers in Engine.objects, and
    /// components wake by reflection when built or added. Engine.Frame drives Start, Update,
    /// coroutines, physics, delayed destroys and then any pending scene load. Objects that have
    /// been destroyed compare equal to null.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add((obj, Engine.time + t));
        public static void DontDestroyOnLoad(Object obj) => ((obj as Component)?.gameObject ?? (GameObject)obj).keep = true;

        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.objects.Where(g => g.live && g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        public static T Instantiate<T>(T original) where T : Object => Engine.Copy(original, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Copy(original, parent, null);
        /// <summary>
        /// The rotation argument is ignored in this stub, since transforms here have no rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Copy(original, null, position);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Engine.Copy(original, parent, position);
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true, isPrefab, keep;
        internal List<Component> components = new List<Component>();

        /// <summary>
        /// The default name here is "GameObject", whereas Unity names a new object "New Game
        /// Object".
        /// </summary>
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            Attach(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform { get; private set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy);
        internal GameObject root => transform.parentT == null ? this : transform.parentT.gameObject.root;
        internal bool live => !destroyed && !root.isPrefab;

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is Transform t) { transform = t; }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            if (c is Transform t)
            {
                // a UI object's transform is its RectTransform
                var old = transform;
                components.Remove(old);
                t.localPosition = old.localPosition;
                t.localScale = old.localScale;
                t.SetParentRaw(old.parentT);
                old.SetParentRaw(null);
                foreach (var child in old.children.ToArray()) { child.SetParentRaw(t); }
            }
            Attach(c);
            if (Engine.building == 0 && live && activeInHierarchy) { Engine.Wake(c); }
            return c;
        }

        /// <summary>
        /// Deactivating calls nothing in this stub, whereas Unity sends OnDisable to each enabled
        /// Behaviour in the hierarchy.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value) { return; }
            active = value;
            if (value && Engine.building == 0 && live && activeInHierarchy)
            {
                foreach (var go in Engine.Tree(this).Where(g => g.activeInHierarchy).ToArray())
                {
                    foreach (var c in go.components.ToArray())
                    {
                        if (!c.awoken) { Engine.Wake(c); }
                        else if (c is Behaviour b && b.enabled) { Engine.Call(c, "OnEnable"); }
                    }
                }
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => Engine.Tree(this).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.live && g.activeInHierarchy);
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// In this stub enabled is a plain field, so setting it sends neither OnEnable nor
        /// OnDisable as Unity does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Coroutine { owner = this, routine = routine });
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            // The parent's position is simply added, so a parent's scale does not affect a child's
            // world position here, unlike Unity.
            get => parentT == null ? localPosition : parentT.position + localPosition;
            set => localPosition = parentT == null ? value : value - parentT.position;
        }

        public Vector3 lossyScale
        {
            get
            {
                var p = parentT == null ? Vector3.one : parentT.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        // keeps the world position, as the engine does
        public Transform parent
        {
            get => parentT;
            set { var p = position; SetParentRaw(value); position = p; }
        }

        internal void SetParentRaw(Transform p)
        {
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        // the pivot is the rect's centre
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

        // bottom-left, top-left, top-right, bottom-right
        public void GetWorldCorners(Vector3[] corners)
        {
            var p = position;
            var s = lossyScale;
            var r = rect;
            corners[0] = p + new Vector3(r.xMin * s.x, r.yMin * s.y);
            corners[1] = p + new Vector3(r.xMin * s.x, r.yMax * s.y);
            corners[2] = p + new Vector3(r.xMax * s.x, r.yMax * s.y);
            corners[3] = p + new Vector3(r.xMax * s.x, r.yMin * s.y);
        }
    }

    public class ScriptableObject : Object { }
    public class Sprite : Object { }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    /// <summary>
    /// The engine's part: frames, scene building and prefabs.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(Object obj, double at)> destroys = new List<(Object, double)>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static int building, frameCount;
        internal static double time;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal class Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public double resumeAt;
            public int frame;
        }

        /// <summary>
        /// Creates objects as a scene holds them: every Awake runs once all of them are made and wired.
        /// </summary>
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            if (building > 0) { return; }
            foreach (var go in objects.ToArray().Where(g => g.live && g.activeInHierarchy))
            {
                foreach (var c in go.components.ToArray().Where(c => !c.awoken)) { Wake(c); }
            }
        }

        /// <summary>
        /// An object outside the scene, to be copied with Instantiate; its own components never wake.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.isPrefab = true;
            return go;
        }

        /// <summary>
        /// Runs one frame: Start, Update, coroutines, physics, gizmos, then destroys and scene loads.
        /// </summary>
        public static void Frame(float deltaTime = 1f / 60)
        {
            frameCount++;
            time += deltaTime;
            Time.deltaTime = deltaTime;
            Input.NextFrame();
            foreach (var b in Running().Where(b => !b.started).ToArray())
            {
                b.started = true;
                Call(b, "Start");
            }
            // Of the per-frame messages, only Start, Update and OnDrawGizmos are sent; FixedUpdate
            // and LateUpdate never run here.
            foreach (var b in Running().Where(b => b.started).ToArray())
            {
                if (IsRunning(b)) { Call(b, "Update"); }
            }
            foreach (var co in coroutines.ToArray())
            {
                if (co.frame < frameCount && time >= co.resumeAt - 1e-6) { Step(co); }
            }
            // Gravity of 9.81 down is applied once per frame with that frame's delta, after Update
            // and coroutines. Unity steps 2D physics at a fixed timestep before Update.
            foreach (var body in Running<Rigidbody2D>())
            {
                body.velocity += new Vector2(0, -9.81f * body.gravityScale * deltaTime);
                body.position += body.velocity * deltaTime;
            }
            // Gizmo messages go out every frame here; Unity sends OnDrawGizmos only in the editor.
            foreach (var b in Running()) { Call(b, "OnDrawGizmos"); }
            foreach (var d in destroys.ToArray().Where(d => time >= d.at - 1e-6))
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            var scene = SceneManager.pending;
            if (scene != null)
            {
                SceneManager.pending = null;
                foreach (var go in objects.Where(g => g.transform.parentT == null && !g.keep).ToArray()) { DestroyNow(go); }
                SceneManager.active = scene;
                Build(SceneManager.Builders.TryGetValue(scene, out var build) ? build : () => { });
            }
        }

        /// <summary>
        /// Forgets every object, coroutine and queued input, for a fresh start.
        /// </summary>
        public static void Reset()
        {
            foreach (var go in objects.ToArray()) { DestroyNow(go); }
            objects.Clear();
            destroys.Clear();
            coroutines.Clear();
            SceneManager.pending = null;
            SceneManager.active = "";
            SceneManager.Builders.Clear();
            Input.Clear();
        }

        static IEnumerable<Behaviour> Running() => Running<Behaviour>();

        static IEnumerable<T> Running<T>() where T : Component =>
            objects.ToArray().Where(g => g.live && g.activeInHierarchy).SelectMany(g => g.components.OfType<T>())
                .Where(c => c.awoken && (!(c is Behaviour b) || b.enabled)).ToArray();

        static bool IsRunning(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        internal static IEnumerable<GameObject> Tree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.ToArray().SelectMany(t => Tree(t.gameObject)));

        internal static void Wake(Component c)
        {
            c.awoken = true;
            Call(c, "Awake");
            if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) { Call(c, "OnEnable"); }
        }

        internal static void Call(Component c, string method)
        {
            var type = c.GetType();
            if (!methods.TryGetValue((type, method), out var info))
            {
                info = methods[(type, method)] = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            }
            try { info?.Invoke(c, null); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static void Step(Coroutine co)
        {
            coroutines.Remove(co);
            if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy || !co.routine.MoveNext()) { return; }
            co.frame = frameCount;
            co.resumeAt = time + (co.routine.Current is WaitForSeconds w ? w.seconds : 0);
            coroutines.Add(co);
        }

        /// <summary>
        /// Destroying sends neither OnDisable nor OnDestroy here, though Unity sends both.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            var root = (GameObject)obj;
            root.transform.SetParentRaw(null);
            foreach (var go in Tree(root).ToArray())
            {
                go.destroyed = true;
                go.components.ForEach(x => x.destroyed = true);
                objects.Remove(go);
            }
            coroutines.RemoveAll(co => co.owner.destroyed);
        }

        /// <summary>
        /// Instantiate: copies the tree with its components' public and [SerializeField] fields,
        /// references inside the tree pointing at the copies, then wakes the copy.
        /// </summary>
        internal static T Copy<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = null;
            Build(() =>
            {
                copy = CopyTree(source, map);
                foreach (var pair in map.Where(p => p.Key is Component).ToArray()) { CopyFields(pair.Key, pair.Value, map); }
                copy.transform.SetParentRaw(parent);
                if (position.HasValue) { copy.transform.position = position.Value; }
            });
            return (T)(original is GameObject ? copy : map[original]);
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            // The copy keeps the source's name, whereas Unity appends "(Clone)".
            var go = new GameObject(source.name) { tag = source.tag, active = source.active };
            map[source] = go;
            foreach (var c in source.components)
            {
                map[c] = c.GetType() == typeof(Transform) ? go.transform : go.AddComponent(c.GetType());
            }
            foreach (var child in source.transform.children) { CopyTree(child.gameObject, map).transform.SetParentRaw(go.transform); }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField))) { f.SetValue(to, MapValue(f.GetValue(from), map)); }
                }
            }
        }

        static object MapValue(object value, Dictionary<Object, Object> map)
        {
            // Arrays, lists of non-Object values and other reference fields are shared with the
            // original instead of copied as Unity does. References held in arrays keep pointing
            // into the original tree.
            if (value is Object o) { return map.TryGetValue(o, out var copy) ? copy : o; }
            if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) { copy.Add(MapValue(item, map)); }
                return copy;
            }
            return value;
        }
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "game-data");
        public static int targetFrameRate;

        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }

        /// <summary>
        /// This only prints the address; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
    }

    /// <summary>
    /// Assets are JSON files under Folder, one per asset, each naming its class under "class".
    /// </summary>
    public static class Resources
    {
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");
        static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };

        public static Object Load(string path) => Read(Path.Combine(Folder, path + ".json"));
        public static T Load<T>(string path) where T : Object => Load(path) as T;

        public static Object[] LoadAll(string path, Type type)
        {
            var dir = Path.Combine(Folder, path);
            if (!Directory.Exists(dir)) { return new Object[0]; }
            return Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories).OrderBy(f => f).Select(Read).Where(type.IsInstanceOfType).ToArray();
        }

        static Object Read(string file)
        {
            if (!File.Exists(file)) { return null; }
            var json = JsonNode.Parse(File.ReadAllText(file));
            var className = (string)json["class"];
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null);
            var asset = (Object)json.Deserialize(type, options);
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }
    }

    /// <summary>
    /// Kept in a file in persistentDataPath.
    /// </summary>
    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, string> Read() => File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        public static string GetString(string key) => Read().TryGetValue(key, out var value) ? value : "";

        public static void SetString(string key, string value)
        {
            var prefs = Read();
            prefs[key] = value;
            // Each call writes the file at once, whereas Unity holds changes until Save or quit.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is dropped here, so AddComponent never adds the required component the way
        /// Unity does.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    public class CreateAssetMenu : Attribute
    {
        public string fileName;
        public string menuName;
    }

    public class ExecuteInEditMode : Attribute { }
}
