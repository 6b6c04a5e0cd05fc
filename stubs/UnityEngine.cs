// Stand-in for the Unity engine's objects, maths, input and time: not Unity, only what src/ calls, done plainly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    public static implicit operator bool(Object o) => o != null && !o.destroyed;

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        // Components are shallow copies, so references they hold to other components still point
        // at the original's, unlike Unity, which points them at the copy's.
        foreach (var c in original.components.Skip(1)) copy.components.Add(c.CloneTo(copy));
        Engine.Awake(copy);
        return copy;
    }

    public static void Destroy(GameObject obj)
    {
        // Destruction takes effect at once here, whereas Unity completes it after the current
        // frame's Update loop.
        obj.destroyed = true;
        obj.components.ForEach(c => c.destroyed = true);
        Engine.objects.Remove(obj);
    }

    public static T[] FindObjectsOfType<T>() => Engine.Live().OfType<T>().ToArray();
    public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    public bool activeSelf { get; private set; } = true;
    public readonly Transform transform;
    internal readonly List<Component> components = new();

    // A prefab is a template outside the scene, as the editor keeps it.
    public GameObject(string name, bool prefab = false)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        if (!prefab) Engine.objects.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    /// <summary>
    /// Only the flag changes; no OnEnable or OnDisable is sent, as Unity would.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public bool CompareTag(string value) => tag == value;

    public void SendMessage(string method, params object[] args)
    {
        // A behaviour without the method is skipped silently, whereas Unity's SendMessage by
        // default logs an error when no component receives it.
        foreach (var b in GetComponents<MonoBehaviour>()) b.Send(method, args);
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T[] GetComponents<T>() => gameObject.GetComponents<T>();

    public bool TryGetComponent<T>(out T component)
    {
        component = GetComponent<T>();
        return component != null;
    }

    internal virtual void Tick() { }

    internal Component CloneTo(GameObject owner)
    {
        var c = (Component)MemberwiseClone();
        c.gameObject = owner;
        return c;
    }
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    internal void Send(string method, params object[] args)
    {
        GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    public void StartCoroutine(IEnumerator routine) => Engine.Start(this, routine);
    public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);
}

// Rotation is kept as yaw only, in degrees about the y axis.
public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation;
    public Transform parent;

    public Vector3 eulerAngles { get => new Vector3(0, rotation.yaw, 0); set => rotation = Quaternion.Euler(0, value.y, 0); }

    /// <summary>
    /// Only the y angle is applied, unlike Unity, which rotates about all three axes.
    /// </summary>
    public void Rotate(float x, float y, float z) => rotation = Quaternion.Euler(0, rotation.yaw + y, 0);
}

public struct Vector3
{
    public float x, y, z;
    public static readonly Vector3 up = new Vector3(0, 1, 0);

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
    public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
    public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
}

public struct Quaternion
{
    internal float yaw;
    public static readonly Quaternion identity;

    public static Quaternion Euler(float x, float y, float z) => new Quaternion { yaw = (y % 360 + 360) % 360 };
    public static Quaternion LookRotation(Vector3 forward, Vector3 up) => Euler(0, Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg, 0);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        float r = q.yaw * MathF.PI / 180, cos = MathF.Cos(r), sin = MathF.Sin(r);
        return new Vector3(v.x * cos + v.z * sin, v.y, v.z * cos - v.x * sin);
    }
}

public static class Mathf
{
    public const float Rad2Deg = 180f / MathF.PI;
    public static float Atan2(float y, float x) => MathF.Atan2(y, x);
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);

    public static float LerpAngle(float a, float b, float t)
    {
        float delta = ((b - a) % 360 + 540) % 360 - 180;
        return a + delta * Math.Clamp(t, 0f, 1f);
    }
}

public static class Random
{
    static readonly System.Random random = new();
    public static int Range(int min, int max) => random.Next(min, max);
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

public enum KeyCode { LeftArrow, RightArrow }

// The host sets the keys held, the keys that went down this frame, and the axes.
public static class Input
{
    public static HashSet<string> held = new(), down = new();
    public static Dictionary<string, float> axes = new();

    public static bool GetKey(string key) => held.Contains(key);
    public static bool GetKey(KeyCode key) => GetKey(key == KeyCode.LeftArrow ? "left" : "right");
    public static bool GetKeyDown(string key) => down.Contains(key);
    public static float GetAxis(string axis) => axes.GetValueOrDefault(axis);
    public static float GetAxisRaw(string axis) => GetAxis(axis);
}

public static class Time
{
    public const float frameLength = 0.02f;
    public static float timeScale = 1f;
    public static float deltaTime => frameLength * timeScale;
}

public class WaitUntil
{
    internal readonly Func<bool> done;
    public WaitUntil(Func<bool> predicate) { done = predicate; }
}

// Counts scaled time, each frame that it is asked.
public class WaitForSeconds : WaitUntil
{
    public WaitForSeconds(float seconds) : base(() => (seconds -= Time.deltaTime) <= 0.0001f) { }
}

public struct LayerMask
{
    public int value;
    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new LayerMask { value = value };
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public struct Color
{
    /// <summary>
    /// Left at its default, so all zero, unlike Unity's green of (0, 1, 0, 1).
    /// </summary>
    public static readonly Color green;
}

// Gizmos are drawn only in the editor, which there isn't.
public static class Gizmos
{
    public static Color color;
    public static void DrawWireSphere(Vector3 center, float radius) { }
}

public enum CursorLockMode { None, Locked }

public static class Cursor
{
    public static CursorLockMode lockState;
}

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header) { }
}
