// Stand-in for the Unity engine: the members that src/ calls, and Engine, the host's handle that
// resets the scene and runs one frame of a given length. Nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    internal static readonly List<GameObject> scene = new List<GameObject>();
    internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    internal static readonly List<Coroutine> routines = new List<Coroutine>();
    internal static readonly List<Object> doomed = new List<Object>();

    public static void Reset()
    {
        scene.Clear();
        prefabs.Clear();
        routines.Clear();
        PlayerPrefs.values.Clear();
        Time.time = 0f;
        Time.frameCount = 0;
        GoogleMobileAds.Api.RewardBasedVideoAd.Instance = new GoogleMobileAds.Api.RewardBasedVideoAd();
    }

    /// <summary>
    /// Takes an object out of the scene as a prefab asset, which Resources.Load serves by its path.
    /// </summary>
    public static GameObject Prefab(GameObject _prefab, string _path = null)
    {
        _prefab.leaveScene();
        if (_path != null) prefabs[_path] = _prefab;
        return _prefab;
    }

    public static void RunFrame(float _seconds)
    {
        Time.deltaTime = _seconds;
        Time.time += _seconds;
        Time.frameCount++;
        List<MonoBehaviour> live = scene.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        foreach (MonoBehaviour behaviour in live.Where(b => !b.started))
        {
            behaviour.started = true;
            IEnumerator routine = behaviour.call("Start") as IEnumerator;
            if (routine != null) behaviour.StartCoroutine(routine);
        }
        foreach (MonoBehaviour behaviour in live.Where(b => b.alive)) behaviour.call("Update");
        foreach (Coroutine routine in routines.Where(r => r.frame < Time.frameCount).ToList()) routine.step();
        Input.pressed.Clear();
        foreach (Object o in doomed) o.remove();
        doomed.Clear();
    }
}

public class Object
{
    public string name;

    public static void Destroy(Object _object) { Engine.doomed.Add(_object); }

    internal virtual void remove() { }

    /// <summary>
    /// Clones the hierarchy with its components; references inside it point at the clones.
    /// </summary>
    public static T Instantiate<T>(T _original) where T : Object
    {
        GameObject source = _original as GameObject ?? ((Component)(Object)_original).gameObject;
        Dictionary<Object, Object> map = new Dictionary<Object, Object>();
        clone(source, null, map).name += "(Clone)";
        foreach (Component component in map.Values.OfType<Component>())
        {
            for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    Object value = field.GetValue(component) as Object;
                    if (value != null && map.ContainsKey(value)) field.SetValue(component, map[value]);
                }
            }
        }
        return (T)map[_original];
    }

    static GameObject clone(GameObject _source, Transform _parent, Dictionary<Object, Object> _map)
    {
        GameObject go = new GameObject(_source.name);
        go.SetActive(_source.activeSelf);
        go.components.Clear();
        _map[_source] = go;
        foreach (Component component in _source.components)
        {
            _map[component] = go.add(component.copy());
        }
        go.transform = (Transform)_map[_source.transform];
        go.transform.children = new List<Transform>();
        go.transform.parent = null;
        go.transform.SetParent(_parent, false);
        foreach (Transform child in _source.transform.children) clone(child.gameObject, go.transform, _map);
        return go;
    }

    public static T[] FindObjectsOfType<T>() where T : Component
    {
        return Engine.scene.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
    }
}

public class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();

    public Transform transform { get; internal set; }

    public bool activeSelf { get; private set; }

    public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

    public GameObject(string _name, params Type[] _components)
    {
        name = _name;
        activeSelf = true;
        transform = (Transform)add(_components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
        foreach (Type type in _components.Except(new[] { typeof(RectTransform) })) AddComponent(type);
        Engine.scene.Add(this);
    }

    internal Component add(Component _component)
    {
        _component.gameObject = this;
        components.Add(_component);
        return _component;
    }

    public void SetActive(bool _active) { activeSelf = _active; }

    public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

    public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

    public Component AddComponent(Type _type)
    {
        Component component = add((Component)Activator.CreateInstance(_type));
        // Only Awake runs when a component is added, and RunFrame calls only Start and Update.
        // Unity would also send OnEnable here and other messages such as LateUpdate, which this
        // stub never invokes.
        if (component is MonoBehaviour) ((MonoBehaviour)component).call("Awake");
        return component;
    }

    internal IEnumerable<GameObject> tree()
    {
        return transform.children.SelectMany(child => child.gameObject.tree()).Prepend(this);
    }

    internal void leaveScene()
    {
        foreach (GameObject go in tree()) Engine.scene.Remove(go);
    }

    internal override void remove()
    {
        transform.SetParent(null, false);
        leaveScene();
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    public Transform transform { get { return gameObject.transform; } }

    public new string name { get { return gameObject.name; } }

    public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

    internal override void remove() { gameObject.components.Remove(this); }

    internal virtual Component copy() { return (Component)MemberwiseClone(); }
}

public class MonoBehaviour : Component
{
    internal bool started;

    internal bool alive { get { return Engine.scene.Contains(gameObject) && gameObject.components.Contains(this) && gameObject.activeInHierarchy; } }

    internal object call(string _method)
    {
        MethodInfo method = GetType().GetMethod(_method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
        return method == null ? null : method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    public Coroutine StartCoroutine(IEnumerator _routine) { return new Coroutine(this, _routine); }
}

public class Coroutine
{
    readonly MonoBehaviour owner;
    readonly IEnumerator routine;
    internal readonly int frame = Time.frameCount;

    internal Coroutine(MonoBehaviour _owner, IEnumerator _routine)
    {
        owner = _owner;
        routine = _routine;
        Engine.routines.Add(this);
        step();
    }

    internal void step()
    {
        CustomYieldInstruction wait = routine.Current as CustomYieldInstruction;
        if (owner != null && !owner.alive) Engine.routines.Remove(this);
        else if ((wait == null || !wait.keepWaiting) && !routine.MoveNext()) Engine.routines.Remove(this);
    }
}

public abstract class CustomYieldInstruction
{
    public abstract bool keepWaiting { get; }
}

public class WaitForSeconds : CustomYieldInstruction
{
    readonly float until;

    public WaitForSeconds(float _seconds) { until = Time.time + _seconds; }

    public override bool keepWaiting { get { return Time.time < until; } }
}

public class WaitForSecondsRealtime : WaitForSeconds
{
    /// <summary>
    /// This waits on the same Time.time as WaitForSeconds, so it follows the frame lengths the host
    /// passes to RunFrame. Unity's version waits on unscaled real time.
    /// </summary>
    public WaitForSecondsRealtime(float _seconds) : base(_seconds) { }
}

public class WWW : CustomYieldInstruction
{
    public readonly string text;
    public readonly string error;

    public WWW(string _url)
    {
        try
        {
            Uri uri = new Uri(_url);
            // The file read or HTTP download finishes, or fails into error, inside the
            // constructor, which is why keepWaiting is always false. Unity's WWW fetches in the
            // background and keeps a yielding coroutine waiting until it is done.
            text = uri.IsFile ? File.ReadAllText(uri.LocalPath) : new HttpClient().GetStringAsync(uri).Result;
        }
        catch (Exception e)
        {
            error = e.Message;
        }
    }

    public override bool keepWaiting { get { return false; } }
}

public class Transform : Component
{
    internal List<Transform> children = new List<Transform>();

    public Vector3 localPosition;
    public Vector3 localScale = Vector3.one;

    public Transform parent { get; internal set; }

    public int childCount { get { return children.Count; } }

    public Transform GetChild(int _index) { return children[_index]; }

    /// <summary>
    /// The parent's position plus localPosition; rotation and scale are not applied.
    /// </summary>
    public Vector3 position
    {
        get { return parent == null ? localPosition : parent.position + localPosition; }
        set { localPosition = parent == null ? value : value - parent.position; }
    }

    public void SetParent(Transform _parent, bool _worldPositionStays)
    {
        Vector3 world = position;
        if (parent != null) parent.children.Remove(this);
        parent = _parent;
        if (_parent != null) _parent.children.Add(this);
        if (_worldPositionStays) position = world;
    }
}

public class RectTransform : Transform
{
    public Vector2 sizeDelta;

    public Rect rect { get { return new Rect { width = sizeDelta.x, height = sizeDelta.y }; } }
}

public struct Rect
{
    public float width, height;
}

public struct Vector2
{
    public float x, y;

    public Vector2(float _x, float _y) { x = _x; y = _y; }
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float _x, float _y, float _z = 0f) { x = _x; y = _y; z = _z; }

    public static readonly Vector3 zero = new Vector3(0, 0);
    public static readonly Vector3 one = new Vector3(1, 1, 1);
    public static readonly Vector3 up = new Vector3(0, 1);
    public static readonly Vector3 left = new Vector3(-1, 0);
    public static readonly Vector3 forward = new Vector3(0, 0, 1);

    public float magnitude { get { return MathF.Sqrt(x * x + y * y + z * z); } }

    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return a + b * -1; }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

    public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
}

public struct Quaternion
{
    float angle;
    Vector3 axis;

    public static Quaternion AngleAxis(float _degrees, Vector3 _axis)
    {
        return new Quaternion { angle = _degrees * MathF.PI / 180f, axis = _axis * (1f / _axis.magnitude) };
    }

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Vector3 k = q.axis;
        Vector3 cross = new Vector3(k.y * v.z - k.z * v.y, k.z * v.x - k.x * v.z, k.x * v.y - k.y * v.x);
        float cos = MathF.Cos(q.angle);
        return v * cos + cross * MathF.Sin(q.angle) + k * ((k.x * v.x + k.y * v.y + k.z * v.z) * (1 - cos));
    }
}

public static class Random
{
    static readonly System.Random random = new System.Random();

    /// <summary>
    /// NextDouble never reaches 1, so _max itself is never returned. Unity's float Range can return
    /// its maximum.
    /// </summary>
    public static float Range(float _min, float _max) { return _min + (float)random.NextDouble() * (_max - _min); }

    public static int Range(int _min, int _max) { return random.Next(_min, _max); }
}

public static class Time
{
    public static float deltaTime { get; internal set; }
    public static float time { get; internal set; }
    public static int frameCount { get; internal set; }
}

public static class Screen
{
    public static int height { get; set; }
}

public static class Debug
{
    public static void Log(object _message) { Console.WriteLine(_message); }
}

public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

public static class Application
{
    /// <summary>
    /// The host sets these to pick a platform and network state. In Unity they report the running
    /// device and cannot be set.
    /// </summary>
    public static RuntimePlatform platform { get; set; }
    public static NetworkReachability internetReachability { get; set; }
}

public static class PlayerPrefs
{
    internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

    public static bool HasKey(string _key) { return values.ContainsKey(_key); }
    public static void SetInt(string _key, int _value) { values[_key] = _value; }
    public static void SetString(string _key, string _value) { values[_key] = _value; }
    public static int GetInt(string _key) { return HasKey(_key) ? (int)values[_key] : 0; }
    public static string GetString(string _key, string _default = "") { return HasKey(_key) ? (string)values[_key] : _default; }
}

public enum KeyCode { Escape }

public static class Input
{
    internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

    public static void Press(KeyCode _key) { pressed.Add(_key); }

    public static bool GetKeyDown(KeyCode _key) { return pressed.Contains(_key); }
}

public class AudioClip : Object
{
}

public class AudioSource : Component
{
    public AudioClip clip;
    public bool loop;
    public float volume = 1f;
    public float pitch = 1f;
    public int priority;
    public bool ignoreListenerPause;

    /// <summary>
    /// This only logs the object and clip names, and a null clip throws here. Unity plays nothing
    /// instead.
    /// </summary>
    public void Play() { Debug.Log(name + " plays " + clip.name + (loop ? " (loop)" : "")); }
}

public class TextAsset : Object
{
    public string text;
}

public class ScriptableObject : Object
{
}

public class SerializeField : Attribute
{
}

public class CreateAssetMenu : Attribute
{
}

public static class Resources
{
    public static Object Load(string _path)
    {
        if (Engine.prefabs.ContainsKey(_path)) return Engine.prefabs[_path];
        string[] files = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), _path + ".*");
        return files.Length == 0 ? null : new TextAsset { name = Path.GetFileName(_path), text = File.ReadAllText(files[0]) };
    }

    public static T Load<T>(string _path) where T : Object { return Load(_path) as T; }
}
