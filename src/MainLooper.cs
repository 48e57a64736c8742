using System;
using System.Collections.Concurrent;
using Mars.Core;

/// <summary>
/// Runs on the main thread, once a frame, what other threads posted through Schedulerex.
/// </summary>
public class MainLooper
{
    public class Schedulerex : Mars.Core.Network.Scheduler
    {
        public override void Post(Action action)
        {
            queue.Enqueue(action);
        }
    }

    static ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();

    /// <summary>
    /// Runs only what was posted before this call, so an action that posts again runs next frame.
    /// </summary>
    public static void OnFrame()
    {
        Action action;
        for (int n = queue.Count; n > 0 && queue.TryDequeue(out action); n--)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                LogMgr.I.Exception(e);
            }
        }
    }
}
