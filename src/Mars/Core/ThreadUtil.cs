/*
 * Builds Thread objects whose entry delegates are wrapped so an escaping exception is caught and
 * passed to LogMgr.I.Exception instead of ending the thread abnormally. New and NewBg differ only
 * in IsBackground, and none of them starts the thread, so the caller must call Start.
 */
using UnityEngine;
using System.Threading;

namespace Mars.Core {
public class ThreadUtil {
    /// <summary>
    /// 线程函数包装,目的是自动捕获异常,避免Unity Crash时无法查出原因
    /// </summary>
    /// <param name="start">启动线程函数</param>
    /// <returns>包装后的启动函数</returns>
    public static ParameterizedThreadStart WrapStart(ParameterizedThreadStart start) {
        // A null start gives a delegate that returns at once; an exception is swallowed after
        // logging, so the creator never sees it, and a failure inside logging is ignored too.
        ParameterizedThreadStart r = (s) => {
            if (start == null) return;
            try {
                start(s);
            } catch (System.Exception ex) {
                try {
                    LogMgr.I.Exception(ex);
                } catch (System.Exception) {
                }
            }
        };

        return r;
    }

    public static ThreadStart WrapStart(ThreadStart start) {
        ThreadStart r = () => {
            if (start == null) return;
            try {
                start();
            } catch (System.Exception ex) {
                try {
                    LogMgr.I.Exception(ex);
                } catch (System.Exception) {
                }
            }
        };

        return r;
    }

    /// <summary>
    /// 创建一个后台线程,启动/挂起,退出游戏都不会保存
    /// </summary>
    public static Thread NewBg(string name, ParameterizedThreadStart start, ThreadPriority priority = ThreadPriority.Normal) {
        // Background threads do not keep the process running once all foreground threads have
        // ended.
        return new Thread(WrapStart(start)) {
            Priority = priority,
            Name = name,
            IsBackground = true,
        };
    }

    /// <summary>
    /// 创建一个后台线程,启动/挂起,退出游戏都不会保存
    /// </summary>
    /// <see cref="NewBg(string, ParameterizedThreadStart, ThreadPriority)"/>
    public static Thread NewBg(string name, ThreadStart start, ThreadPriority priority = ThreadPriority.Normal) {
        return new Thread(WrapStart(start)) {
            Priority = priority,
            Name = name,
            IsBackground = true,
        };
    }

    /// <summary>
    /// 创建一个前台线程
    /// </summary>
    public static Thread New(string name, ParameterizedThreadStart start, ThreadPriority priority = ThreadPriority.Normal) {
        // A foreground thread keeps the process alive until its delegate returns.
        return new Thread(WrapStart(start)) {
            Priority = priority,
            Name = name,
            IsBackground = false,
        };
    }

    /// <summary>
    /// 创建一个前台线程
    /// </summary>
    /// <see cref="New(string, ParameterizedThreadStart, ThreadPriority)"/>
    public static Thread New(string name, ThreadStart start, ThreadPriority priority = ThreadPriority.Normal) {
        return new Thread(WrapStart(start)) {
            Priority = priority,
            Name = name,
            IsBackground = false,
        };
    }

    /// <summary>
    /// 设置是否为后台线程,注意:不可以在启动之后设置
    /// </summary>
    public static void SetBg(Thread thread, bool isBg) {
        // Sets the flag directly on the given thread; a thread that has already ended makes this
        // throw ThreadStateException.
        thread.IsBackground = isBg;
    }
}
}
