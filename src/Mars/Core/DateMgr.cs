using System;
using System.Globalization;

namespace Mars.Core
{
    /// <summary>
    /// A clock in a time zone (ZoneOffset in seconds east of UTC) with the timers that run on it.
    /// The game clock's shift and scale are kept here for TimeMgr, which applies them.
    /// </summary>
    public class DateMgr : TimerMgr
    {
        public static DateMgr Local = new DateMgr((int)TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalSeconds);

        public static DateMgr Game { get; set; }

        public int ZoneOffset;
        public int ShiftTimeValue;
        public int TimeScale = 1;
        public long StartTimeOfSetScale;

        private Func<long> seconds;

        public DateMgr(int zone) : this(zone, () => DateTimeOffset.UtcNow.ToUnixTimeSeconds(), () => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds())
        {
        }

        public DateMgr(int zone, Func<long> seconds, Func<long> milliseconds) : base(milliseconds)
        {
            this.ZoneOffset = zone;
            this.seconds = seconds;
        }

        public long GetTime()
        {
            return seconds();
        }

        public void SetTimeScale(int scale, long start)
        {
            TimeScale = scale;
            StartTimeOfSetScale = start;
        }

        public void SetShiftTimeValue(int shift)
        {
            ShiftTimeValue = shift;
        }

        public string GetTimeDesc(long seconds, string fmt)
        {
            return DateTimeOffset.FromUnixTimeSeconds(seconds).ToOffset(TimeSpan.FromSeconds(ZoneOffset)).ToString(fmt, CultureInfo.InvariantCulture);
        }
    }
}
