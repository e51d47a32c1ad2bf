using UnityEngine;

/// <summary>
/// One achievement with one goal; the goals it does not have are -1.
/// </summary>
public class SSAchievement {
    public string globalid;
    public string title;
    public int games = -1;
    public int springs = -1;
    public int score = -1;
    public int diamonds = -1;
    public int scoreMultiplier = -1;

    public bool IsCompleted () {
        return PlayerPrefs.GetInt ("Achievement_" + globalid, 0) == 1;
    }

    public void SetCompleted () {
        PlayerPrefs.SetInt ("Achievement_" + globalid, 1);
        PlayerPrefs.Save ();
    }

    public void RewardIt () {
        SSCloud.Instance.SetInt ("Diamonds", SSCloud.Instance.GetInt ("Diamonds") + 5);
        SSCloud.Instance.Save ();
    }
}
