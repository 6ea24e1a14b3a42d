// A plain stand-in for the Unity engine, not Unity: the members the scripts in src/ call, and what
// the start (Program.cs) needs to lay out scenes, press keys and run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    /// <summary>
    /// Only a GameObject is queued, and it is removed at the end of Host.Frame; unlike Unity, where
    /// Destroy also removes a component passed to it, this stub ignores a component.
    /// </summary>
    public static void Destroy(Object obj)
    {
        if (obj is GameObject go)
        {
            Host.doomed.Add(go);
        }
    }

    /// <summary>
    /// Each component is copied with MemberwiseClone, a shallow copy, so reference fields such as
    /// an Animator's bools dictionary are shared with the original, and no child objects are
    /// copied, unlike Unity, which clones the whole hierarchy.
    /// </summary>
    public static GameObject Instantiate(GameObject original)
    {
        var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
        copy.components.Clear();
        foreach (var c in original.components)
        {
            var clone = (Component)c.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        return copy;
    }

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = Instantiate(original);
        copy.transform.position = position;
        return copy;
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    internal List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        Host.objects.Add(this);
    }

    public Transform transform => GetComponent<Transform>();

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    // Keeps the object out of the scene: it neither runs, collides nor is found.
    public GameObject Prefab()
    {
        Host.objects.Remove(this);
        return this;
    }

    public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name);

    public static GameObject FindWithTag(string tag) => Host.objects.FirstOrDefault(o => o.tag == tag);

    public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
}

public class Component : Object
{
    public GameObject gameObject;

    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Transform parent;
    public Vector3 localPosition;

    public Vector3 position
    {
        // Only the parent's position is added; Unity also applies the parent's rotation and scale.
        get { return parent == null ? localPosition : parent.position + localPosition; }
        set { localPosition = parent == null ? value : value - parent.position; }
    }
}

public class MonoBehaviour : Component
{
    internal bool started;

    /// <summary>
    /// This only queues the routine, and its first step runs in the next Host.RunRoutines, whereas
    /// Unity runs a coroutine up to its first yield inside StartCoroutine.
    /// </summary>
    public void StartCoroutine(string methodName)
    {
        var routine = (IEnumerator)Host.Method(this, methodName).Invoke(this, null);
        Host.routines.Add((this, routine, 0f));
    }
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float gravityScale = 1;

    public Vector2 position => transform.position;

    public void AddForce(Vector2 force)
    {
        velocity += force * Time.deltaTime;
    }
}

public class Collider2D : Component
{
    /// <summary>
    /// Unity's Collider2D has no size; here every collider is an axis-aligned box of this size
    /// centred on its transform, like a BoxCollider2D.
    /// </summary>
    public Vector2 size = new Vector2(1, 1);
    public bool isTrigger;
}

public class Collision2D
{
    public GameObject gameObject;
}

public class SpriteRenderer : Component
{
    public bool flipX;
}

public class Animator : Component
{
    public Dictionary<string, bool> bools = new Dictionary<string, bool>();

    public void SetBool(string name, bool value)
    {
        bools[name] = value;
    }
}

public class TextMesh : Component
{
    public string text = "";
}

public class WaitForSeconds
{
    public float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}

public struct LayerMask
{
    public int value;

    public static implicit operator int(LayerMask mask) => mask.value;

    public static implicit operator LayerMask(int value) => new LayerMask { value = value };
}

public struct Quaternion
{
    public static Quaternion identity;
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static Vector2 zero => new Vector2(0, 0);
    public static Vector2 up => new Vector2(0, 1);
    public static Vector2 down => new Vector2(0, -1);

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
    public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public enum KeyCode
{
    Space = 32,
    E = 101,
    Q = 113,
    R = 114
}

public static class Input
{
    public static bool GetKeyDown(KeyCode key) => Host.pressed.Contains(key);

    /// <summary>
    /// Only "Jump" and "Horizontal" are known; other names give false or 0 instead of Unity's error
    /// for an undefined button or axis. The axis value is the raw -1, 0 or 1, without Unity's
    /// smoothing.
    /// </summary>
    public static bool GetButtonDown(string buttonName) => buttonName == "Jump" && Host.pressed.Contains(KeyCode.Space);

    public static float GetAxis(string axisName) => axisName == "Horizontal" ? Host.horizontal : 0;
}

public static class Time
{
    /// <summary>
    /// Every frame lasts a fixed 1/60 second here, while Unity measures each frame.
    /// </summary>
    public static float deltaTime => 1f / 60;
}

public static class Debug
{
    public static void Log(object message)
    {
        Console.WriteLine(message);
    }
}

public static class Physics2D
{
    public static bool Linecast(Vector2 start, Vector2 end, int layerMask)
    {
        return Host.Colliders().Any(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Meets(start, end, c));
    }

    // Whether the segment from a to b crosses the collider's box (slab test).
    static bool Meets(Vector2 a, Vector2 b, Collider2D c)
    {
        Vector2 p = c.transform.position;
        float t0 = 0, t1 = 1;
        foreach (var (from, step, lo, hi) in new[] { (a.x, b.x - a.x, p.x - c.size.x / 2, p.x + c.size.x / 2), (a.y, b.y - a.y, p.y - c.size.y / 2, p.y + c.size.y / 2) })
        {
            float u = (lo - from) / step, v = (hi - from) / step;
            t0 = Math.Max(t0, Math.Min(u, v));
            t1 = Math.Min(t1, Math.Max(u, v));
        }
        return t0 <= t1;
    }
}

// The host's side of the stand-in: the live objects, the keys pressed, and the frame loop.
public static class Host
{
    public static List<GameObject> objects = new List<GameObject>();
    public static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
    public static float horizontal;
    public static Action<int> buildScene;
    public static int scene;
    internal static HashSet<GameObject> doomed = new HashSet<GameObject>();
    internal static List<(MonoBehaviour owner, IEnumerator routine, float wait)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
    internal static int? sceneToLoad;
    static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

    public static void Load(int index)
    {
        objects.Clear();
        sceneToLoad = null;
        scene = index;
        buildScene(index);
    }

    public static void Frame()
    {
        StartNew();
        foreach (var b in Behaviours().ToList())
        {
            Send(b, "Update");
        }
        RunRoutines();
        StartNew();
        Step();
        objects.RemoveAll(doomed.Contains);
        doomed.Clear();
        pressed.Clear();
        if (sceneToLoad != null)
        {
            Load(sceneToLoad.Value);
        }
    }

    internal static MethodInfo Method(object target, string name)
    {
        return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    }

    internal static IEnumerable<Collider2D> Colliders() => objects.Select(o => o.GetComponent<Collider2D>()).Where(c => c != null);

    static IEnumerable<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>());

    static void Send(MonoBehaviour b, string message, params object[] args)
    {
        Method(b, message)?.Invoke(b, args);
    }

    static void StartNew()
    {
        foreach (var b in Behaviours().Where(b => !b.started).ToList())
        {
            b.started = true;
            Send(b, "Start");
        }
    }

    static void RunRoutines()
    {
        for (int i = 0; i < routines.Count; i++)
        {
            var (owner, routine, wait) = routines[i];
            wait -= Time.deltaTime;
            if (wait <= 0)
            {
                if (!objects.Contains(owner.gameObject) || !routine.MoveNext())
                {
                    routines.RemoveAt(i--);
                    continue;
                }
                wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
            }
            routines[i] = (owner, routine, wait);
        }
    }

    // One physics step: gravity, motion, push-out from solid colliders, friction, then the
    // enter messages for every pair of colliders that began to touch.
    static void Step()
    {
        float dt = Time.deltaTime, g = 9.81f;
        var colliders = Colliders().ToList();
        foreach (var body in objects.Select(o => o.GetComponent<Rigidbody2D>()).Where(r => r != null))
        {
            body.velocity.y -= g * body.gravityScale * dt;
            body.transform.position += (Vector3)(body.velocity * dt);
            var own = body.GetComponent<Collider2D>();
            foreach (var other in colliders.Where(c => own != null && !own.isTrigger && c != own && !c.isTrigger))
            {
                Vector2 a = body.transform.position, b = other.transform.position, overlap = Overlap(own, other);
                if (overlap.x <= 0 || overlap.y <= 0)
                {
                    continue;
                }
                if (overlap.x < overlap.y)
                {
                    body.transform.position += new Vector3(a.x < b.x ? -overlap.x : overlap.x, 0, 0);
                    body.velocity.x = 0;
                }
                else
                {
                    body.transform.position += new Vector3(0, a.y < b.y ? -overlap.y : overlap.y, 0);
                    body.velocity.y = 0;
                    if (a.y > b.y)
                    {
                        body.velocity.x = Math.Sign(body.velocity.x) * Math.Max(0, Math.Abs(body.velocity.x) - 0.4f * g * dt);
                    }
                }
            }
        }
        var touching = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < colliders.Count; i++)
        {
            for (int j = i + 1; j < colliders.Count; j++)
            {
                var (a, b) = (colliders[i], colliders[j]);
                var overlap = Overlap(a, b);
                if (overlap.x >= -0.01f && overlap.y >= -0.01f && touching.Add((a, b)) && !contacts.Contains((a, b)))
                {
                    Enter(a, b);
                    Enter(b, a);
                }
            }
        }
        contacts = touching;
    }

    // How far two boxes overlap on each axis; negative where they are apart.
    static Vector2 Overlap(Collider2D a, Collider2D b)
    {
        Vector2 pa = a.transform.position, pb = b.transform.position;
        return new Vector2((a.size.x + b.size.x) / 2 - Math.Abs(pa.x - pb.x), (a.size.y + b.size.y) / 2 - Math.Abs(pa.y - pb.y));
    }

    static void Enter(Collider2D self, Collider2D other)
    {
        bool trigger = self.isTrigger || other.isTrigger;
        foreach (var b in self.gameObject.components.OfType<MonoBehaviour>().ToList())
        {
            Send(b, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? other : new Collision2D { gameObject = other.gameObject });
        }
    }
}
