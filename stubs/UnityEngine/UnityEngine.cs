// Stand-in for the Unity engine: the members the scripts call, a floor at height 0 and no physics.
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    /// <summary>
    /// Unity also clones the children and points references inside the copied hierarchy at the
    /// copies. This stub copies only the object's own components other than Transform, member by
    /// member, so their reference fields keep the original's targets.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
        foreach (Component component in original.components.Where(c => c is not Transform))
        {
            var copy = (Component)component.MemberwiseClone();
            copy.gameObject = clone;
            clone.components.Add(copy);
        }
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        return clone;
    }

    /// <summary>
    /// Unity can destroy a single component, but Engine.Frame removes only GameObjects, so a
    /// component passed here stays.
    /// </summary>
    public static void Destroy(Object obj, float t = 0f) => Engine.destroyAt[obj] = Time.time + t;

    public static T[] FindObjectsOfType<T>() where T : Object =>
        Engine.objects.SelectMany(o => o.components).OfType<T>().ToArray();
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public readonly Transform transform;
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        var component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public static GameObject FindWithTag(string tag) => Engine.objects.Find(o => o.tag == tag);
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component { }

public class Transform : Component
{
    public Transform parent;
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
    }

    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 right => rotation * new Vector3(1, 0, 0);

    public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
}

public static class Resources
{
    // An asset from Resources/<path>.prefab beside the program, not in the scene.
    public static T Load<T>(string path) where T : Object
    {
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
        if (!File.Exists(file))
        {
            return null;
        }
        var prefab = new GameObject(Path.GetFileName(path));
        Engine.objects.Remove(prefab);
        string previous = "";
        foreach (string line in File.ReadLines(file))
        {
            Type type = previous.StartsWith("--- ") ? Type.GetType("UnityEngine." + line.TrimEnd(':')) : null;
            if (type != null && type.IsSubclassOf(typeof(Component)) && type != typeof(Transform) && type != typeof(MonoBehaviour))
            {
                prefab.AddComponent(type);
            }
            else if (line.StartsWith("  m_EditorClassIdentifier: "))
            {
                string[] script = line.Substring(27).Split("::");
                prefab.AddComponent(Type.GetType(script[1] + ", " + script[0], true));
            }
            previous = line;
        }
        return prefab as T;
    }
}

// The player loop: the host calls Frame once a frame.
public static class Engine
{
    internal static readonly List<GameObject> objects = new();
    internal static readonly Dictionary<Object, float> destroyAt = new();
    private static readonly HashSet<MonoBehaviour> started = new();

    /// <summary>
    /// Unity also runs Awake, OnEnable, FixedUpdate and LateUpdate. This loop calls only Start, for
    /// each new script before any Update of that frame, and then Update.
    /// </summary>
    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        Time.time += deltaTime;
        objects.RemoveAll(o => destroyAt.TryGetValue(o, out float at) && at <= Time.time);
        var scripts = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        foreach (MonoBehaviour script in scripts)
        {
            if (started.Add(script))
            {
                Call(script, "Start");
            }
        }
        foreach (MonoBehaviour script in scripts)
        {
            Call(script, "Update");
        }
        Input.keysDown.Clear();
    }

    private static void Call(MonoBehaviour script, string method) =>
        script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
    public static Vector3 operator -(Vector3 a) => a * -1;
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);

    public static Vector3 Normalize(Vector3 value)
    {
        float length = value.magnitude;
        return length > 1e-5f ? value * (1 / length) : new Vector3();
    }

    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);

    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

    // Degrees; turns about z, then x, then y.
    public static Quaternion Euler(float x, float y, float z) =>
        AngleAxis(y, 0, 1, 0) * AngleAxis(x, 1, 0, 0) * AngleAxis(z, 0, 0, 1);

    private static Quaternion AngleAxis(float degrees, float x, float y, float z)
    {
        float half = degrees * MathF.PI / 360, sin = MathF.Sin(half);
        return new Quaternion(x * sin, y * sin, z * sin, MathF.Cos(half));
    }

    public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Quaternion turned = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
        return new Vector3(turned.x, turned.y, turned.z);
    }
}

public static class Mathf
{
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
    public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
}

public enum KeyCode { Space = 32 }

public static class Input
{
    // Set by the host; a key in keysDown is down for the next frame only.
    public static readonly Dictionary<string, float> axes = new();
    public static readonly HashSet<KeyCode> keysDown = new();
    public static readonly HashSet<int> buttonsHeld = new();

    /// <summary>
    /// Unity smooths keyboard axes and throws for an axis name that is not set up. This stub
    /// returns the stored value unchanged, or 0 for an unknown name.
    /// </summary>
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    public static bool GetMouseButton(int button) => buttonsHeld.Contains(button);
}

public static class Time
{
    public static float deltaTime { get; internal set; }
    public static float time { get; internal set; }
}

public enum CursorLockMode { None, Locked }

public static class Cursor
{
    public static CursorLockMode lockState { get; set; }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public class CharacterController : Component
{
    public bool isGrounded { get; private set; }

    public void Move(Vector3 motion)
    {
        Vector3 position = transform.position + motion;
        isGrounded = position.y <= 0;
        position.y = Math.Max(position.y, 0);
        transform.position = position;
    }
}

public class Rigidbody : Component
{
    /// <summary>
    /// Unity moves a body by its velocity and by gravity, but here velocity is only stored, so a
    /// body stays where it was placed.
    /// </summary>
    public Vector3 velocity;
}

public class Collision { }

public struct RaycastHit
{
    public Transform transform;
    public Vector3 point;
}

public static class Physics
{
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
    {
        hitInfo = default;
        return false;
    }
}

public class SerializeField : Attribute { }

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class RequireComponent : Attribute
{
    /// <summary>
    /// Unity adds the required component when the script is added, but this stub ignores the
    /// argument.
    /// </summary>
    public RequireComponent(Type requiredComponent) { }
}
