/*
 * Begin must be called before End; End then measures from that timestamp and warns through LogMgr
 * when the time is over the threshold.
 */
using System;
using System.Diagnostics;

namespace Mars.Core
{
    /// <summary>
    /// Times a callback and warns when it ran longer than a threshold.
    /// </summary>
    public class TimeDebugger
    {
        private string name;
        private long begin;

        public TimeDebugger(string name)
        {
            this.name = name;
        }

        public void Begin()
        {
            begin = Stopwatch.GetTimestamp();
        }

        public void End(Delegate cb, string name, int thresholdMs)
        {
            // Truncated to whole ms, and only a strictly greater value warns: 30.9 ms against a
            // threshold of 30 gives 30, so no warning.
            long ms = (long)Stopwatch.GetElapsedTime(begin).TotalMilliseconds;
            if (ms > thresholdMs)
            {
                LogMgr.I.Warning("{0}: {1} ({2}) took {3}ms", this.name, name, cb == null ? "" : cb.Method.Name, ms);
            }
        }
    }
}
