using UnityEngine;

/// <summary>
/// Android helpers reached through the current activity: installed apps, the store page and sharing.
/// </summary>
public static class Utilities {
    static AndroidJavaObject CurrentActivity () {
        AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        return unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
    }

    public static bool checkPackageAppIsPresent (string package) {
        AndroidJavaObject packageManager = CurrentActivity ().Call<AndroidJavaObject> ("getPackageManager");
        // The package manager has no launch intent for an app that is not installed.
        return packageManager.Call<AndroidJavaObject> ("getLaunchIntentForPackage", package) != null;
    }

    public static void GotoRating () {
        Application.OpenURL ("market://details?id=" + Application.identifier);
    }

    public static void ShareApp () {
        AndroidJavaObject intent = new AndroidJavaObject ("android.content.Intent", "android.intent.action.SEND");
        intent.Call<AndroidJavaObject> ("setType", "text/plain");
        intent.Call<AndroidJavaObject> ("putExtra", "android.intent.extra.TEXT", "https://play.google.com/store/apps/details?id=" + Application.identifier);
        CurrentActivity ().Call ("startActivity", intent);
    }
}
