// Stands in for Unity Analytics and Performance Reporting (UnityEngine.Analytics): the switches, as a fresh player has them.
namespace UnityEngine.Analytics
{
    public static partial class Analytics
    {
        public static bool enabled { get; set; } = true;
        public static bool deviceStatsEnabled { get; set; } = true;
        public static bool initializeOnStartup { get; set; } = true;
        public static bool limitUserTracking { get; set; }
    }

    public static partial class PerformanceReporting
    {
        public static bool enabled { get; set; } = true;
    }
}
