/*
 * Routes debug, warning, error and exception messages to Unity's console at the matching severity,
 * through one shared instance I.
 */
using System;

namespace Mars.Core
{
    public class LogMgr
    {
        public static LogMgr I = new LogMgr();

        static string Format(string fmt, object[] args)
        {
            // Without args, fmt is printed as given, so "{0}" in a plain message is not treated as
            // a placeholder; with args, a placeholder past the last argument throws
            // FormatException.
            return (args == null || args.Length == 0) ? fmt : string.Format(fmt, args);
        }

        public void Debug(string fmt, params object[] args)
        {
            UnityEngine.Debug.Log(Format(fmt, args));
        }

        public void Warning(string fmt, params object[] args)
        {
            UnityEngine.Debug.LogWarning(Format(fmt, args));
        }

        public void Error(string fmt, params object[] args)
        {
            UnityEngine.Debug.LogError(Format(fmt, args));
        }

        public void Exception(Exception e)
        {
            UnityEngine.Debug.LogException(e);
        }
    }
}
