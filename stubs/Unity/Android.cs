// Stand-in for the Unity engine's Android bridge (AndroidJavaClass, AndroidJavaObject) over a stand-in
// device: the current activity, moveTaskToBack, the package manager with the apps the host installed,
// intents and the activities started.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public string className;
        public List<object> values;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            values = args.ToList();
        }

        public T Call<T>(string methodName, params object[] args) => (T)AndroidDevice.Call(this, methodName, args);
        public void Call(string methodName, params object[] args) => AndroidDevice.Call(this, methodName, args);
        public override string ToString() => className + " " + string.Join(" ", values);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        /// <summary>
        /// Only currentActivity is known here; any other field gives null, where Unity would read
        /// the Java static field.
        /// </summary>
        public T GetStatic<T>(string fieldName) => (T)(object)(fieldName == "currentActivity" ? AndroidDevice.activity : null);
    }

    public static class AndroidDevice
    {
        public static AndroidJavaObject activity = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
        public static HashSet<string> installedPackages = new HashSet<string>();
        public static List<AndroidJavaObject> startedActivities = new List<AndroidJavaObject>();
        public static bool inBackground;

        internal static object Call(AndroidJavaObject target, string method, object[] args)
        {
            switch (method)
            {
                case "moveTaskToBack":
                    inBackground = true;
                    Console.WriteLine("Android: the app moved to the back");
                    return true;
                case "getPackageManager":
                    return new AndroidJavaObject("android.content.pm.PackageManager");
                case "getLaunchIntentForPackage":
                    return installedPackages.Contains((string)args[0]) ? new AndroidJavaObject("android.content.Intent", args[0]) : null;
                case "setType":
                case "putExtra":
                    target.values.AddRange(args);
                    return target;
                case "startActivity":
                    startedActivities.Add((AndroidJavaObject)args[0]);
                    Console.WriteLine("Android: started " + args[0]);
                    return null;
            }
            // Any method not listed here throws, where Unity would call into Java through JNI.
            throw new InvalidOperationException("The stand-in device has no " + target.className + "." + method);
        }
    }
}
