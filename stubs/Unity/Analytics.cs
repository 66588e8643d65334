// Stand-in for UnityEngine.Analytics (switches only; nothing is collected) and the namespaces that
// `using` lines name without using a type from them.
namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static bool enabled { get; set; }
        public static bool deviceStatsEnabled { get; set; }
        public static bool initializeOnStartup { get; set; }
        public static bool limitUserTracking { get; set; }
    }

    public static class PerformanceReporting
    {
        public static bool enabled { get; set; }
    }
}

namespace UnityEngine.Rendering
{
    // A namespace needs a type to exist in the library; StatisticsPanel only names it in a `using`.
    internal static class NamespaceMarker
    {
    }
}
