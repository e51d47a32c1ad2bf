using UnityEngine;

/// <summary>
/// Offers the day's diamonds on the first start of each day; the game waits until they are collected.
/// </summary>
public class DailyRewardsDialog : MonoBehaviour {
    public int rewardDiamonds = 10;

    static string Today () {
        return System.DateTime.Now.ToString ("yyyy-MM-dd");
    }

    public static bool IsEligibleForDailyReward () {
        return PlayerPrefs.GetString ("DailyRewardDay", "") != Today ();
    }

    public void CollectAction () {
        SSCloud.Instance.SetInt ("Diamonds", SSCloud.Instance.GetInt ("Diamonds") + rewardDiamonds);
        PlayerPrefs.SetString ("DailyRewardDay", Today ());
        SSCloud.Instance.Save ();
        FindObjectOfType<GameController> ().ContinueFromPaused ();
        gameObject.SetActive (false);
    }
}
