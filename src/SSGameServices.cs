using UnityEngine;

/// <summary>
/// The game services (sign-in, leaderboard, achievements) through Unity's Social API, and the counters
/// that the achievements are checked against.
/// </summary>
public class SSGameServices : MonoBehaviour {
    public int nSprings;
    public int nDiamonds;
    public int nScoreBoosters;

    // Games are counted from run to run, for the achievements that ask for a number of games.
    public int nGames {
        get { return PlayerPrefs.GetInt ("nGames", 0); }
        set { PlayerPrefs.SetInt ("nGames", value); }
    }

    public void ResetAll () {
        nSprings = 0;
        nDiamonds = 0;
        nScoreBoosters = 0;
    }

    public void AuthenticateUser () {
        Social.localUser.Authenticate (success => Debug.Log ("Game services sign-in: " + success));
    }

    public void PostToLeaderboard (string leaderboardId, int score) {
        Social.ReportScore (score, leaderboardId, success => Debug.Log ("Score " + score + " posted to " + leaderboardId + ": " + success));
    }

    public void ShowAchievements () {
        Social.ShowAchievementsUI ();
    }

    public void ShowLeaderboard () {
        Social.ShowLeaderboardUI ();
    }

    public void PostAchievementCompleted (SSAchievement achievement) {
        Social.ReportProgress (achievement.globalid, 100.0, success => Debug.Log ("Achievement " + achievement.globalid + " posted: " + success));
    }
}
