// Stands in for UnityEngine's Application, Screen, Input, Debug and PlayerPrefs: settable state and console output.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine;

public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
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
    public static string version { get; set; } = "1.0";
    public static int targetFrameRate { get; set; } = -1;
    public static bool runInBackground { get; set; }
    public static string dataPath { get { return AppContext.BaseDirectory; } }
    public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
    public static string temporaryCachePath { get { return Directory.CreateDirectory(Path.Combine(persistentDataPath, "Cache")).FullName; } }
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
        logMessageReceived?.Invoke(message, "", type);
    }

    internal static void Reset()
    {
        platform = RuntimePlatform.WindowsPlayer;
        version = "1.0";
        targetFrameRate = -1;
        runInBackground = false;
        persistent = null;
        logMessageReceived = null;
        quitting = null;
    }
}

public static partial class Screen
{
    public static int width { get; private set; } = 1920;
    public static int height { get; private set; } = 1080;
    public static Rect safeArea { get { return new Rect(0, 0, width, height); } }

    public static void SetResolution(int w, int h, bool fullscreen)
    {
        width = w;
        height = h;
        Canvas.SyncAll();
    }

    internal static void Reset() { SetResolution(1920, 1080, false); }
}

public static partial class Input
{
    static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
    public static Vector3 mousePosition { get; set; }
    public static bool GetMouseButton(int button) { return held[button]; }
    public static bool GetMouseButtonDown(int button) { return down[button]; }
    public static bool GetMouseButtonUp(int button) { return up[button]; }

    /// <summary>Presses or releases a mouse button; Down/Up read true until the end of the next frame.</summary>
    public static void SetMouseButton(int button, bool pressed)
    {
        if (held[button] == pressed)
            return;
        held[button] = pressed;
        (pressed ? down : up)[button] = true;
    }

    internal static void EndFrame() { Array.Clear(down); Array.Clear(up); }
    internal static void Reset() { EndFrame(); Array.Clear(held); mousePosition = Vector3.zero; }
}

public static partial class Debug
{
    public static void Log(object message) { Application.Log(Str(message), LogType.Log); }
    public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
    public static void LogWarning(object message) { Application.Log(Str(message), LogType.Warning); }
    public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
    public static void LogError(object message) { Application.Log(Str(message), LogType.Error); }
    public static void LogException(Exception exception) { Application.Log(exception.ToString(), LogType.Exception); }
    static string Str(object o) { return o == null ? "Null" : o.ToString(); }
}

public static partial class PlayerPrefs
{
    static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
    public static void SetInt(string key, int value) { prefs[key] = value; }
    public static void SetFloat(string key, float value) { prefs[key] = value; }
    public static void SetString(string key, string value) { prefs[key] = value; }
    public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
    public static float GetFloat(string key, float defaultValue = 0f) { return prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
    public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
    public static bool HasKey(string key) { return prefs.ContainsKey(key); }
    public static void DeleteKey(string key) { prefs.Remove(key); }
    public static void DeleteAll() { prefs.Clear(); }
    public static void Save() { }
}
