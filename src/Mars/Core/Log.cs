/*
 * Passes msg to LogMgr with no args, so braces print as written.
 */
namespace Mars.Core
{
    public static class Log
    {
        public static void Error(string msg)
        {
            LogMgr.I.Error(msg);
        }
    }
}
