/*
 * Runs automatically before the first scene loads and switches off Unity Analytics, its device
 * stats and startup initialization, and performance reporting.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class RuntimeInitializeUtils
{
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    public static void DisableAnalytics()
    {
        Analytics.enabled = false;
        Analytics.deviceStatsEnabled = false;
        Analytics.initializeOnStartup = false;
        Analytics.limitUserTracking = false;

        PerformanceReporting.enabled = false;
    }
}
