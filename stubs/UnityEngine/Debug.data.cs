// Stands in for UnityEngine.Debug (console output), until the engine core's lands.
namespace UnityEngine
{
    public partial class Debug
    {
        public static void Log(object message) { System.Console.WriteLine(message); }
        public static void LogWarning(object message) { System.Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { System.Console.WriteLine("Error: " + message); }
        public static void LogException(System.Exception exception) { System.Console.WriteLine(exception); }
    }
}
