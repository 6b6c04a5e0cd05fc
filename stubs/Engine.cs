// Stand-in for the Unity engine's player loop, coroutines, scenes and physics: not Unity, a plain frame loop that runs src/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public static class Engine
{
    internal static List<GameObject> objects = new();
    internal static List<(MonoBehaviour owner, IEnumerator steps)> routines = new();
    static HashSet<(Collider, Collider)> contacts = new();

    // Components on active objects of the scene, enabled where they can be.
    internal static IEnumerable<Component> Live() =>
        objects.ToArray().Where(o => o.activeSelf).SelectMany(o => o.components.ToArray())
            .Where(c => !c.destroyed && !(c is Behaviour b && !b.enabled));

    internal static void Awake(GameObject obj)
    {
        foreach (var b in obj.GetComponents<MonoBehaviour>()) b.Send("Awake");
    }

    internal static void Start(MonoBehaviour owner, IEnumerator steps)
    {
        if (steps.MoveNext()) routines.Add((owner, steps));
    }

    // One frame: Start, Update, agents and animations, trigger contacts, coroutines, then a scene load asked for.
    public static void Step()
    {
        foreach (var b in Live().OfType<MonoBehaviour>().Where(b => !b.started).ToArray())
        {
            b.started = true;
            b.Send("Start");
        }
        foreach (var b in Live().OfType<MonoBehaviour>()) b.Send("Update");
        foreach (var c in Live()) c.Tick();
        Touch();
        routines.RemoveAll(r => r.owner.destroyed);
        foreach (var r in routines.ToArray())
        {
            if (!routines.Contains(r) || (r.steps.Current is WaitUntil w && !w.done())) continue;
            if (!r.steps.MoveNext()) routines.Remove(r);
        }
        Input.down.Clear();
        SceneManagement.SceneManager.LoadPending();
    }

    internal static void Load(Action build)
    {
        objects.ToList().ForEach(Object.Destroy);
        routines.Clear();
        contacts.Clear();
        build();
        objects.ToList().ForEach(Awake);
    }

    static void Touch()
    {
        var colliders = Live().OfType<Collider>().ToArray();
        for (int i = 0; i < colliders.Length; i++)
            for (int j = i + 1; j < colliders.Length; j++)
            {
                Collider a = colliders[i], b = colliders[j];
                // Every pair within the sum of its radii gets OnTriggerEnter here, with no check
                // of isTrigger or a Rigidbody and never an OnTriggerExit, unlike Unity, which
                // needs a trigger collider and a Rigidbody in the pair.
                if (Vector3.Distance(a.transform.position, b.transform.position) > a.radius + b.radius) contacts.Remove((a, b));
                else if (a.gameObject != b.gameObject && contacts.Add((a, b)))
                {
                    a.gameObject.SendMessage("OnTriggerEnter", b);
                    b.gameObject.SendMessage("OnTriggerEnter", a);
                }
            }
    }
}

public struct RaycastHit
{
    public Vector3 point;
}

// The level's ground is a plane at y = 0; colliders are spheres of a radius.
public static class Physics
{
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, LayerMask layerMask)
    {
        // The layerMask is ignored and only the ground plane y = 0 can be hit, whereas Unity's
        // Raycast hits colliders on the layers in the mask.
        float distance = direction.y < 0 ? origin.y / -direction.y : -1;
        hit = new RaycastHit { point = origin + direction * distance };
        return distance >= 0 && distance <= maxDistance;
    }

    public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, LayerMask layerMask)
    {
        var found = Engine.Live().OfType<Collider>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0
            && Vector3.Distance(c.transform.position, position) <= radius + c.radius).Take(results.Length).ToArray();
        found.CopyTo(results, 0);
        return found.Length;
    }
}

public class Collider : Behaviour
{
    public float radius = 0.5f;
}

public class CharacterController : Component
{
    public bool isGrounded => transform.position.y <= 0;

    public void Move(Vector3 motion)
    {
        var p = transform.position + motion;
        transform.position = new Vector3(p.x, Math.Max(p.y, 0), p.z);
    }
}

// Each clip lists its animation events: a delay in seconds and the method sent to the Animator's object.
public class Animator : Behaviour
{
    public Dictionary<string, (float delay, string method)[]> clips = new();
    public Dictionary<string, object> values = new();
    List<(float delay, string method)> events = new();
    HashSet<string> played = new();

    public void SetFloat(string name, float value) => values[name] = value;
    public void SetBool(string name, bool value) => values[name] = value;

    public void SetTrigger(string name)
    {
        if (played.Add(name) && clips.TryGetValue(name, out var clip)) events.AddRange(clip);
    }

    internal override void Tick()
    {
        played.Clear();
        events = events.Select(e => (e.delay - Time.deltaTime, e.method)).ToList();
        foreach (var e in events.Where(e => e.delay < 0).ToArray())
        {
            events.Remove(e);
            gameObject.SendMessage(e.method);
        }
    }
}

public class AudioClip : Object
{
    public AudioClip(string name) { this.name = name; }
}

public class AudioSource : Behaviour
{
    public void PlayOneShot(AudioClip clip) => Console.WriteLine($"{gameObject.name} plays {clip?.name}");
}

public class Canvas : Behaviour { }
