// Stands in for Unity's player loop: EngineLoop.Tick runs one frame (Time, Start, Update, Invoke, coroutines, LateUpdate, OnGUI, end of frame, deferred Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public static partial class EngineLoop
{
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
    static readonly List<Coroutine> coroutines = new List<Coroutine>();
    static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
    static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
    static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

    class InvokeEntry { public MonoBehaviour owner; public string name; public float time, rate; }

    /// <summary>Runs one frame of the given length in seconds (unscaled).</summary>
    public static void Tick(float seconds)
    {
        Time.Advance(seconds);
        Canvas.SyncAll();
        foreach (Behaviour b in behaviours.ToArray())
            if (!b.started && b.isActiveAndEnabled)
            {
                b.started = true;
                if (Send(b, "Start") is IEnumerator e && b is MonoBehaviour mb)
                    mb.StartCoroutine(e);
            }
        // No FixedUpdate or physics step runs in this loop, while Unity sends FixedUpdate at its
        // fixed time step before Update.
        Broadcast("Update");
        foreach (InvokeEntry i in invokes.ToArray())
        {
            if (!invokes.Contains(i) || Time.time < i.time)
                continue;
            if (i.rate > 0)
                i.time += i.rate;
            else
                invokes.Remove(i);
            if (i.owner.Alive)
                Send(i.owner, i.name);
            else
                invokes.Remove(i);
        }
        Resume(false);
        Broadcast("LateUpdate");
        Canvas.SyncAll();
        // OnGUI is sent once per frame here, while Unity calls it at least twice, for layout and
        // repaint, and again for each input event.
        Broadcast("OnGUI");
        Resume(true);
        // Scheduled destroys happen only here, after OnGUI and WaitForEndOfFrame, while Unity
        // destroys objects after the current Update loop and before rendering.
        foreach (var d in doomed.ToArray())
            if (d.Value <= Time.time)
            {
                doomed.Remove(d);
                DestroyNow(d.Key);
            }
        Input.EndFrame();
    }

    /// <summary>Destroys every object and resets Time, Screen, Application, Input, PlayerPrefs and the loaded assets.</summary>
    public static void Reset()
    {
        foreach (GameObject go in objects.ToArray())
            if (go.transform.parent == null)
                DestroyNow(go);
        objects.Clear();
        behaviours.Clear();
        coroutines.Clear();
        invokes.Clear();
        doomed.Clear();
        Time.Reset();
        Screen.Reset();
        Application.Reset();
        Input.Reset();
        Resources.Reset();
        Canvas.all.Clear();
        UnityEngine.SceneManagement.SceneManager.Reset();
    }

    /// <summary>Calls a message (Update, OnApplicationPause ...) on every active and enabled behaviour that defines it.</summary>
    public static void Broadcast(string message, params object[] args)
    {
        foreach (Behaviour b in behaviours.ToArray())
            if (b.isActiveAndEnabled && (b.started || message != "Update" && message != "LateUpdate"))
                Send(b, message, args);
    }

    // Finds a method by name at any access level, base classes included; exceptions are logged as Unity does.
    internal static object Send(Behaviour b, string message, params object[] args)
    {
        MethodInfo m = Find(b.GetType(), message, args.Length);
        if (m == null)
            return null;
        try
        {
            return m.Invoke(b, args);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogException(e.InnerException);
            return null;
        }
    }

    static MethodInfo Find(Type type, string name, int argc)
    {
        if (methods.TryGetValue((type, name), out MethodInfo found))
            return found != null && found.GetParameters().Length == argc ? found : null;
        for (Type t = type; t != null && found == null; t = t.BaseType)
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (m.Name == name && m.GetParameters().Length == argc)
                {
                    found = m;
                    break;
                }
        methods[(type, name)] = found;
        return found;
    }

    internal static void AddInvoke(MonoBehaviour b, string name, float time, float rate)
    {
        invokes.Add(new InvokeEntry { owner = b, name = name, time = Time.time + time, rate = rate });
    }
    internal static void CancelInvoke(MonoBehaviour b, string name) { invokes.RemoveAll(i => i.owner == b && (name == null || i.name == name)); }

    internal static Coroutine StartCoroutine(Behaviour owner, IEnumerator routine)
    {
        var c = new Coroutine { owner = owner, routine = routine };
        coroutines.Add(c);
        Step(c);
        return c;
    }

    internal static void StopCoroutines(Behaviour owner, object which)
    {
        foreach (Coroutine c in coroutines.ToArray())
            if (c.owner == owner && (which == null || which == c || which == c.routine))
                Finish(c);
    }

    static void Finish(Coroutine c)
    {
        c.done = true;
        coroutines.Remove(c);
        foreach (Coroutine w in coroutines.ToArray())
            if (w.wait == c && !w.done)
                Step(w);
    }

    // Runs a coroutine to its next yield and notes what it waits for.
    static void Step(Coroutine c)
    {
        c.frame = Time.frameCount;
        object y;
        try
        {
            if (!c.routine.MoveNext())
            {
                Finish(c);
                return;
            }
            y = c.routine.Current;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            Finish(c);
            return;
        }
        if (y is IEnumerator nested)
            y = StartCoroutine(c.owner, nested);
        c.wait = y;
        if (y is WaitForSeconds w)
            c.until = Time.time + w.seconds;
        if (y is Coroutine child && child.done)
            Step(c);
    }

    static void Resume(bool endOfFrame)
    {
        foreach (Coroutine c in coroutines.ToArray())
        {
            if (c.done || !coroutines.Contains(c))
                continue;
            if (!c.owner.Alive)
            {
                Finish(c);
                continue;
            }
            object w = c.wait;
            bool ready = endOfFrame ? w is WaitForEndOfFrame
                : w is WaitForSeconds ? Time.time >= c.until
                    : w is AsyncOperation op ? op.isDone
                : !(w is Coroutine || w is WaitForEndOfFrame) && c.frame < Time.frameCount;
            if (ready)
                Step(c);
        }
    }

    internal static void ScheduleDestroy(Object obj, float t)
    {
        doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
    }

    internal static void DestroyNow(Object obj)
    {
        if (obj.destroyed)
            return;
        if (obj is GameObject go)
        {
            if (go.activeInHierarchy)
                go.Deactivate();
            DestroyTree(go);
            go.transform.m_Parent?.m_Children.Remove(go.transform);
            go.transform.m_Parent = null;
        }
        else if (obj is Transform)
            Debug.LogError("Destroying the transform component is not permitted.");
        else if (obj is Component c)
        {
            Kill(c);
            c.m_GameObject?.components.Remove(c);
        }
        else
            obj.destroyed = true;
    }

    static void DestroyTree(GameObject go)
    {
        go.destroyed = true;
        objects.Remove(go);
        foreach (Component c in go.components)
            Kill(c);
        foreach (Transform child in go.transform.m_Children.ToArray())
            DestroyTree(child.gameObject);
    }

    // OnDisable (if enabled), then OnDestroy (if awoken); its coroutines and invokes end.
    static void Kill(Component c)
    {
        if (c is Behaviour b)
        {
            b.Deactivate();
            if (b.awoken)
                Send(b, "OnDestroy");
            behaviours.Remove(b);
            CancelInvoke(b as MonoBehaviour, null);
        }
        c.destroyed = true;
    }
}

public partial class YieldInstruction { }

public sealed partial class Coroutine : YieldInstruction
{
    internal Behaviour owner;
    internal IEnumerator routine;
    internal object wait;
    internal float until;
    internal int frame;
    internal bool done;
    internal Coroutine() { }
}

public sealed partial class WaitForSeconds : YieldInstruction
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public sealed partial class WaitForEndOfFrame : YieldInstruction { }

public partial class AsyncOperation : YieldInstruction
{
    public virtual bool isDone { get; internal set; }
}

public static partial class Time
{
    public static float time { get; private set; }
    public static float deltaTime { get; private set; }
    public static float unscaledTime { get; private set; }
    public static float unscaledDeltaTime { get; private set; }
    /// <summary>
    /// This clock moves only by the ticked frame lengths and never reads a wall clock, while
    /// Unity's realtimeSinceStartup gives the real elapsed time.
    /// </summary>
    public static float realtimeSinceStartup { get { return unscaledTime; } }
    public static int frameCount { get; private set; }
    public static float timeScale { get; set; } = 1f;

    internal static void Advance(float seconds)
    {
        frameCount++;
        unscaledDeltaTime = seconds;
        unscaledTime += seconds;
        // deltaTime is never capped here, while Unity clamps it to Time.maximumDeltaTime, whose
        // default is a third of a second.
        deltaTime = seconds * timeScale;
        time += deltaTime;
    }

    internal static void Reset()
    {
        time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
        frameCount = 0;
        timeScale = 1f;
    }
}
