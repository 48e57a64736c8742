/*
 * Both values come from one Stopwatch started when the class is first used; NowInSecs truncates,
 * so 1999 ms gives 1.
 */
using System.Diagnostics;

namespace Mars.Core
{
    /// <summary>
    /// Monotonic clock of this process.
    /// </summary>
    public static class TickMgr
    {
        static readonly Stopwatch watch = Stopwatch.StartNew();

        public static long Now
        {
            get { return watch.ElapsedMilliseconds; }
        }

        public static int NowInSecs
        {
            get { return (int)(watch.ElapsedMilliseconds / 1000); }
        }
    }
}
