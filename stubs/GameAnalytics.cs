// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): the events are logged to standard output.
using System;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Complete }

    public static class GameAnalytics
    {
        /// <summary>
        /// This only prints a line; unlike the real SDK, nothing is set up.
        /// </summary>
        public static void Initialize() => Console.WriteLine("GameAnalytics: initialized");
        public static void NewDesignEvent(string eventName) => Console.WriteLine("GameAnalytics: design " + eventName);
        public static void NewProgressionEvent(GAProgressionStatus status, string progression) => Console.WriteLine($"GameAnalytics: {status} {progression}");
        public static void NewProgressionEvent(GAProgressionStatus status, string progression, int score) => Console.WriteLine($"GameAnalytics: {status} {progression} {score}");
    }
}
