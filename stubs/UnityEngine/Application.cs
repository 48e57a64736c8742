// Stands in for UnityEngine's Application, Screen, Input, and Debug: settable state and console output.
using System;
using System.IO;

namespace UnityEngine;

public enum RuntimePlatform { WindowsPlayer = 2, IPhonePlayer = 8, Android = 11 }
public enum LogType { Error, Assert, Warning, Log, Exception }

public static partial class Application
{
    public delegate void LogCallback(string condition, string stackTrace, LogType type);
    public static event LogCallback logMessageReceived;
    public static event Action quitting;

    static string persistent;
    public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
    public static bool isEditor { get { return false; } }
    public static bool isPlaying { get { return true; } }
    public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
    /// <summary>A folder of this process under the temp dir (settable), created on first use.</summary>
    public static string persistentDataPath
    {
        get { return Directory.CreateDirectory(persistent ?? Path.Combine(Path.GetTempPath(), "unity-standin-" + Environment.ProcessId, "persistent")).FullName; }
        set { persistent = value; }
    }

    /// <summary>Sends OnApplicationQuit and raises quitting; the player then stops running frames.</summary>
    public static void Quit()
    {
        EngineLoop.Broadcast("OnApplicationQuit");
        quitting?.Invoke();
    }

    internal static void Log(string message, LogType type)
    {
        Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
        // Listeners always get an empty stack trace here, while Unity passes the stack trace it
        // captured for the message.
        logMessageReceived?.Invoke(message, "", type);
    }

    internal static void Reset()
    {
        platform = RuntimePlatform.WindowsPlayer;
        persistent = null;
        logMessageReceived = null;
        quitting = null;
    }
}

public static partial class Screen
{
    public static int width { get; private set; } = 1920;
    public static int height { get; private set; } = 1080;
    /// <summary>
    /// The safe area here is always the whole screen, with no insets for notches or cutouts as on
    /// some devices.
    /// </summary>
    public static Rect safeArea { get { return new Rect(0, 0, width, height); } }

    public static void SetResolution(int w, int h, bool fullscreen)
    {
        // The new size applies at once here, while Unity switches the resolution only when the
        // current frame has finished.
        width = w;
        height = h;
        Canvas.SyncAll();
    }

    internal static void Reset() { SetResolution(1920, 1080, false); }
}

public static partial class Input
{
    static readonly bool[] held = new bool[3], down = new bool[3];
    public static bool GetMouseButtonDown(int button) { return down[button]; }

    /// <summary>Presses or releases a mouse button; a press reads as Down until the end of the next frame.</summary>
    public static void SetMouseButton(int button, bool pressed)
    {
        down[button] |= pressed && !held[button];
        held[button] = pressed;
    }

    internal static void EndFrame() { Array.Clear(down); }
    internal static void Reset() { EndFrame(); Array.Clear(held); }
}

public static partial class Debug
{
    public static void Log(object message) { Application.Log(Str(message), LogType.Log); }
    public static void LogWarning(object message) { Application.Log(Str(message), LogType.Warning); }
    public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
    public static void LogError(object message) { Application.Log(Str(message), LogType.Error); }
    public static void LogException(Exception exception) { Application.Log(exception.ToString(), LogType.Exception); }
    static string Str(object o) { return o == null ? "Null" : o.ToString(); }
}
