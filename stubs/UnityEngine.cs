// Stand-in for the Unity engine: only the members that src/ calls, plus a small engine loop
// (Engine) that calls the behaviours' messages as Unity does. No renderer: the screen reads black.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using StbImageWriteSharp;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    public static implicit operator bool(Object o) => o is not null && !o.destroyed;

    /// <summary>
    /// Destruction is immediate in this stub, unlike Unity, where Destroy takes effect only after
    /// the current frame's update loop.
    /// </summary>
    public static void Destroy(Object o) => DestroyImmediate(o);

    public static void DestroyImmediate(Object o)
    {
        if (o is not null) o.destroyed = true;
    }

    /// <summary>
    /// Inactive objects are found too in this stub, unlike Unity, whose FindObjectOfType skips
    /// them.
    /// </summary>
    public static T FindObjectOfType<T>() where T : Object => GameObject.Live.OfType<T>().FirstOrDefault();
}

public class GameObject : Object
{
    internal static readonly List<GameObject> scene = new();
    internal readonly List<Component> components = new();
    internal static IEnumerable<Component> Live => scene.Where(g => g).SelectMany(g => g.components).Where(c => c);
    public string tag;
    public readonly Transform transform;
    bool active = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        scene.Add(this);
    }

    /// <summary>
    /// Only the object's own flag is read here; in Unity, activeInHierarchy is also false when any
    /// parent is inactive.
    /// </summary>
    public bool activeInHierarchy => active;

    public void SetActive(bool value) => active = value;

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this, name = name };
        components.Add(c);
        if (c is MonoBehaviour b) Engine.Call(b, "Awake");
        return c;
    }

    public T GetComponent<T>() => components.Where(c => c).OfType<T>().FirstOrDefault();

    public Component GetComponent(string type) => components.FirstOrDefault(c => c && c.GetType().Name == type);

    /// <summary>
    /// A tag that is not defined gives null in this stub, unlike Unity, which throws; inactive
    /// objects are also returned here, which Unity skips.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => scene.FirstOrDefault(g => g && g.tag == tag);
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    internal bool started;
    public void StartCoroutine(IEnumerator routine) => Engine.Run(routine);
}

// The engine loop, stand-in only: Frame calls Start once on each new behaviour, then
// FixedUpdate and Update, advances the time and resumes the coroutines that are due.
public static class Engine
{
    public const float fixedDeltaTime = 0.02f;
    static float time;
    static readonly List<(IEnumerator routine, float at)> coroutines = new();

    public static void Frame()
    {
        foreach (var b in Behaviours().Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
        foreach (var b in Behaviours()) Call(b, "FixedUpdate");
        foreach (var b in Behaviours()) Call(b, "Update");
        time += fixedDeltaTime;
        foreach (var c in coroutines.Where(c => c.at <= time).ToList()) { coroutines.Remove(c); Run(c.routine); }
    }

    public static void Quit()
    {
        foreach (var b in Behaviours()) Call(b, "OnApplicationQuit");
    }

    // Empties the scene and the timers, for a test that starts anew.
    public static void Clear()
    {
        GameObject.scene.Clear();
        coroutines.Clear();
        time = 0;
    }

    internal static void Run(IEnumerator routine)
    {
        if (routine.MoveNext()) coroutines.Add((routine, time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
    }

    internal static void Call(MonoBehaviour b, string message) =>
        b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(b, null);

    static List<MonoBehaviour> Behaviours() => GameObject.Live.OfType<MonoBehaviour>().ToList();
}

public class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class Transform : Component
{
    public Transform parent;
    Vector3 angles;

    public Quaternion rotation => new Quaternion { eulerAngles = angles };

    public void Rotate(float x, float y, float z) =>
        angles = new Vector3(angles.x + x, (angles.y + y + 360) % 360, angles.z + z);
}

public struct Quaternion
{
    public Vector3 eulerAngles;
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public override string ToString() => $"({x:F3}, {y:F3}, {z:F3})";
}

public class Rigidbody : Component
{
    public Vector3 velocity;
}

public static class Mathf
{
    public static float Cos(float f) => MathF.Cos(f);
    public static float Sin(float f) => MathF.Sin(f);
    public static float Sqrt(float f) => MathF.Sqrt(f);
}

// Kept as key=value lines in a file under persistentDataPath, so a later start sees them.
public static class PlayerPrefs
{
    static string file => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

    static Dictionary<string, string> Read() => File.Exists(file)
        ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
        : new();

    public static bool HasKey(string key) => Read().ContainsKey(key);

    public static void SetInt(string key, int value)
    {
        var prefs = Read();
        prefs[key] = value.ToString();
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
    }

    public static void DeleteAll()
    {
        if (File.Exists(file)) File.Delete(file);
    }
}

public enum RuntimePlatform { Android }

public static class Application
{
    public static RuntimePlatform platform => RuntimePlatform.Android;
    public static string persistentDataPath =>
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".ar-game");
}

public static class Screen
{
    /// <summary>
    /// Fixed at 1080 by 1920, where Unity reports the device's actual screen size.
    /// </summary>
    public static int width => 1080;
    public static int height => 1920;
}

public struct Rect
{
    /// <summary>
    /// The arguments are dropped, unlike Unity's Rect, which keeps them.
    /// </summary>
    public Rect(float x, float y, float width, float height) { }
}

public enum TextureFormat { RGB24 }

public class Texture2D : Object
{
    readonly int width, height;
    readonly byte[] pixels;

    public Texture2D(int width, int height, TextureFormat format, bool mipChain)
    {
        this.width = width;
        this.height = height;
        pixels = new byte[width * height * 3];
    }

    // The stand-in renderer draws nothing, so what is read from the screen is black.
    public void ReadPixels(Rect source, int destX, int destY) => Array.Clear(pixels);

    public void Apply() { }

    public byte[] EncodeToPNG() => Encode(s => new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, s));

    public byte[] EncodeToJPG(int quality) => Encode(s => new ImageWriter().WriteJpg(pixels, width, height, ColorComponents.RedGreenBlue, s, quality));

    static byte[] Encode(Action<Stream> write)
    {
        var stream = new MemoryStream();
        write(stream);
        return stream.ToArray();
    }
}

public class Sprite : Object { }

// The phone's Java side is not here: a call is logged.
public class AndroidJavaClass
{
    readonly string className;
    public AndroidJavaClass(string className) => this.className = className;
    public void CallStatic(string methodName, params object[] args) =>
        Debug.Log($"{className}.{methodName}({string.Join(", ", args)})");
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogError(object message) => Console.WriteLine("Error: " + message);
}
