// Stand-in for the Firebase SDK (Firebase.App, Firebase.Analytics, Firebase.RemoteConfig): dependencies
// are available; analytics events are logged to standard output; Remote Config keeps the app's defaults
// and, as its server, the values published in remote-config.txt (key=value lines) in the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available }

    public class FirebaseApp
    {
        /// <summary>
        /// This always reports Available at once. Firebase first checks, and may try to fix, the
        /// device's Google Play services.
        /// </summary>
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name) => Console.WriteLine("Firebase: " + name);
        public static void LogEvent(string name, string parameterName, int parameterValue) => Console.WriteLine($"Firebase: {name} {parameterName}={parameterValue}");
    }
}

namespace Firebase.RemoteConfig
{
    public struct ConfigValue
    {
        public string StringValue;
        public long LongValue => long.TryParse(StringValue, out long value) ? value : 0;
    }

    public static class FirebaseRemoteConfig
    {
        static Dictionary<string, string> defaults = new Dictionary<string, string>();
        static Dictionary<string, string> fetched = new Dictionary<string, string>();
        static Dictionary<string, string> active = new Dictionary<string, string>();
        static object guard = new object();

        public static void SetDefaults(IDictionary<string, object> values)
        {
            lock (guard) defaults = values.ToDictionary(p => p.Key, p => Convert.ToString(p.Value));
        }

        /// <summary>
        /// cacheExpiration is ignored, so every call rereads the file. Firebase serves earlier
        /// fetched values until they expire.
        /// </summary>
        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            string file = Path.Combine(UnityEngine.Application.persistentDataPath, "remote-config.txt");
            return Task.Run(() =>
            {
                var values = File.Exists(file) ? File.ReadAllLines(file).Where(l => l.Contains('=')).Select(l => l.Split('=', 2)).ToDictionary(p => p[0].Trim(), p => p[1].Trim()) : new Dictionary<string, string>();
                lock (guard) fetched = values;
            });
        }

        public static bool ActivateFetched()
        {
            lock (guard) active = new Dictionary<string, string>(fetched);
            return true;
        }

        public static ConfigValue GetValue(string key)
        {
            lock (guard) return new ConfigValue { StringValue = active.TryGetValue(key, out string v) || defaults.TryGetValue(key, out v) ? v : "" };
        }
    }
}
