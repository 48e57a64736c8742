/*
 * Keeps one-shot timers, each stored under an int id in a dictionary and, as the same object, in a
 * SortedList ordered by due time. SetTimer stamps the creation time from GetMicroSecond and stores
 * the delay, and Schedule takes every timer that is due from the front of the sorted list.
 * Schedule then removes each one from the dictionary and runs its callback, so a timer fires at
 * most once. The dictionary object is the lock for both collections, and ids come from a static
 * counter shared by every instance.
 */
namespace Mars.Core
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;
    using System.Threading;

    public class TimerMgr
    {
        /// <summary>
        /// When set, this replaces TickMgr.Now as the clock, so crTime, delay and nextTime are all
        /// in the units it returns.
        /// </summary>
        public System.Func<long> callback;
        public const int INVALID_TIMER = 0;
        /// <summary>
        /// The shared instance has no callback, so it reads time from TickMgr.Now.
        /// </summary>
        public static TimerMgr I = new TimerMgr(null);
        /// <summary>
        /// Static, so ids stay unique across all TimerMgr instances until the counter wraps.
        /// </summary>
        public static int curTimerSeq = 0;
        public static object timerIdSync = new object();
        /// <summary>
        /// A timer's place here depends on crTime and delay, so those must not change while it is
        /// listed, or Remove may not find it.
        /// </summary>
        public SortedList schedList;
        public TimeDebugger timerDebugger;
        public Dictionary<long, IntTimer> timerDic;

        public TimerMgr(Func<long> callback = null)
        {
            this.callback = callback;
            this.schedList = new SortedList(new IntComparer());
            this.timerDic = new Dictionary<long, IntTimer>();
            this.timerDebugger = new TimeDebugger(base.GetType().Name);
        }

        public int GetExistedTimerCount()
        {
            lock (this.timerDic)
            {
                return this.timerDic.Count;
            }
        }

        public virtual long GetMicroSecond()
        {
            if (this.callback != null)
            {
                return this.callback();
            }
            return TickMgr.Now;
        }

        /// <summary>
        /// Returns false once the timer has fired or been deleted.
        /// </summary>
        public bool GetTimer(int timerId)
        {
            lock (this.timerDic)
            {
                return this.timerDic.ContainsKey(timerId);
            }
        }

        /// <summary>
        /// An unknown id does nothing. Setting isDisposed stops a timer that Schedule has already
        /// moved into its local list from firing.
        /// </summary>
        public void DeleteTimer(int timerId)
        {
            lock (this.timerDic)
            {
                IntTimer timer;
                if (this.timerDic.TryGetValue(timerId, out timer))
                {
                    this.timerDic.Remove(timerId);
                    this.schedList.Remove(timer);
                    timer.isDisposed = true;
                }
            }
        }

        /// <summary>
        /// The keys are copied first because DeleteTimer changes the dictionary. Its nested lock on
        /// the same object is allowed because Monitor locks are re-entrant.
        /// </summary>
        public void DeleteTimers()
        {
            lock (this.timerDic)
            {
                List<long> list = new List<long>(this.timerDic.Keys);
                foreach (long timerId in list)
                {
                    this.DeleteTimer((int) timerId);
                }
            }
        }

        /// <summary>
        /// When the increment wraps past int.MaxValue to a negative value, the counter restarts at
        /// 1. Because of this, INVALID_TIMER (0) is never handed out.
        /// </summary>
        private static int BuildTimerId()
        {
            lock (timerIdSync)
            {
                curTimerSeq++;
                if (curTimerSeq <= 0)
                {
                    curTimerSeq = 1;
                }
                return curTimerSeq;
            }
        }

        /// <summary>
        /// With now = 5000 and _delay = 2000, nextTime is 7000, and the timer fires on the first
        /// Schedule call that reads a time of at least 7000. A delay of 0 fires on the next
        /// Schedule.
        /// </summary>
        public int SetTimer(string _timerName, long _delay, TimerCallback _onTimer, object _state = null)
        {
            if (_delay < 0L)
            {
                throw new ArgumentException("_delay >= 0");
            }
            if (_onTimer == null)
            {
                throw new ArgumentException("_onTimer != null");
            }
            if (string.IsNullOrEmpty(_timerName))
            {
                _timerName = "unnamed timer";
            }
            lock (this.timerDic)
            {
                long now = this.GetMicroSecond();
                IntTimer timer = new IntTimer {
                    timerId = BuildTimerId(),
                    timerName = _timerName,
                    crTime = now,
                    delay = _delay,
                    isDisposed = false,
                    onTimer = _onTimer,
                    state = _state,
                    timeDebugger = this.timerDebugger
                };
                this.timerDic.Add(timer.timerId, timer);
                this.schedList.Add(timer, timer);
                return timer.timerId;
            }
        }

        public void Schedule()
        {
            // The time is read once, before the lock, and timers that fall due after this moment
            // wait for the next call.
            long now = this.GetMicroSecond();
            List<IntTimer> list = null;
            lock (this.timerDic)
            {
                while (true)
                {
                    if (this.schedList.Count == 0)
                    {
                        break;
                    }
                    // Index 0 holds the earliest nextTime, so the loop stops at the first timer
                    // that is not yet due.
                    IntTimer timer = (IntTimer) this.schedList.GetByIndex(0);
                    if (timer.nextTime > now)
                    {
                        break;
                    }
                    this.schedList.RemoveAt(0);
                    if (list == null)
                    {
                        list = new List<IntTimer>();
                    }
                    list.Add(timer);
                }
            }
            // Callbacks run after the lock is released. A callback can call SetTimer or
            // DeleteTimer without holding up other threads that use the lock. Each timer leaves
            // the table just before its callback, so one deleted by an earlier callback of this
            // pass does not fire.
            if (list != null)
            {
                foreach (IntTimer timer in list)
                {
                    if (timer != null && !timer.isDisposed)
                    {
                        // The timer leaves the dictionary before its callback runs, so GetTimer
                        // already returns false inside the callback.
                        this.DeleteTimer(timer.timerId);
                        timer.OnTimer();
                    }
                }
            }
        }

        public string OutputAllTimer()
        {
            StringBuilder builder = new StringBuilder();
            lock (this.timerDic)
            {
                foreach (KeyValuePair<long, IntTimer> pair in this.timerDic)
                {
                    // nextTime is divided by 1000 before it is formatted as a local time.
                    builder.Append(string.Format("{0}\t{1}\t{2}\n", pair.Key, pair.Value.timerName, DateMgr.Local.GetTimeDesc(pair.Value.nextTime / 1000L, "yyyyMMddHHmmss")));
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Ties on nextTime are broken by crTime and then by timerId, so two timers due at the same
        /// moment are still distinct keys. This matters because SortedList.Add throws on a
        /// duplicate key. The reference check lets Remove find the exact object.
        /// </summary>
        private class IntComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                IntTimer lhs = x as IntTimer;
                IntTimer rhs = y as IntTimer;
                if (lhs == null)
                {
                    return -1;
                }
                if (rhs == null)
                {
                    return 1;
                }
                if (lhs == rhs)
                {
                    return 0;
                }
                long diff = lhs.nextTime - rhs.nextTime;
                if (diff != 0L)
                {
                    return ((diff <= 0L) ? -1 : 1);
                }
                diff = lhs.crTime - rhs.crTime;
                if (diff != 0L)
                {
                    return ((diff <= 0L) ? -1 : 1);
                }
                diff = lhs.timerId - rhs.timerId;
                if (diff != 0L)
                {
                    return ((diff <= 0L) ? -1 : 1);
                }
                return 0;
            }
        }

        public class IntTimer
        {
            public long crTime;
            public long delay;
            public bool isDisposed;
            public TimeDebugger timeDebugger;
            public System.Threading.TimerCallback onTimer;
            public object state;
            public int timerId;
            public string timerName;

            /// <summary>
            /// This is computed each time from crTime and delay rather than stored.
            /// </summary>
            public long nextTime
            {
                get
                {
                    return (this.crTime + this.delay);
                }
            }

            /// <summary>
            /// An exception from the callback is logged and not rethrown, so the remaining due
            /// timers in the same Schedule pass still run. The callback is timed by the shared
            /// TimeDebugger.
            /// </summary>
            public void OnTimer()
            {
                if (this.onTimer != null)
                {
                    this.timeDebugger.Begin();
                    try
                    {
                        this.onTimer(this.state);
                    }
                    catch (Exception exception)
                    {
                        LogMgr.I.Exception(exception);
                    }
                    this.timeDebugger.End(this.onTimer, timerName, 1000);
                }
            }
        }
    }
}
