using System;

namespace Mars.Core.Network
{
    /// <summary>
    /// Where the socket threads hand their events; the program sets I to a scheduler that runs
    /// them on the main thread.
    /// </summary>
    public abstract class Scheduler
    {
        public static Scheduler I { get; set; }

        public abstract void Post(Action action);
    }
}
