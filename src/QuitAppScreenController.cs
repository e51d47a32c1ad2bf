/*
 * Modal quit prompt that freezes game time while shown and restores it on either button. On
 * Android, quitting sends the activity to the background instead of ending the process.
 */
using UnityEngine;

public class QuitAppScreenController : MonoBehaviour
{
    void OnEnable()
    {
        Time.timeScale = 0.0f;
    }

    public void CancelButtonAction()
    {
        Time.timeScale = 1.0f;
        gameObject.SetActive(false);
    }

    public void QuitButtonAction()
    {
        Time.timeScale = 1.0f;
        gameObject.SetActive(false);
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call<bool>("moveTaskToBack", true);
    }
}
