// Stands in for the Bugly crash-reporting agent (BuglyAgent): keeps its configuration; nothing is reported.
public static partial class BuglyAgent
{
    public static bool DebugMode { get; private set; }
    public static string Channel { get; private set; }
    public static string Version { get; private set; }
    public static string User { get; private set; }
    public static long Delay { get; private set; }
    public static string AppId { get; private set; }
    public static bool ExceptionHandlerEnabled { get; private set; }

    public static void ConfigDebugMode(bool enable)
    {
        DebugMode = enable;
    }

    public static void ConfigDefault(string channel, string version, string user, long delay)
    {
        Channel = channel;
        Version = version;
        User = user;
        Delay = delay;
    }

    public static void InitWithAppId(string appId)
    {
        AppId = appId;
    }

    /// <summary>
    /// Here this only sets a flag; the real agent starts capturing uncaught exceptions and logged
    /// errors to report them.
    /// </summary>
    public static void EnableExceptionHandler()
    {
        ExceptionHandlerEnabled = true;
    }
}
