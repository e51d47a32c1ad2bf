using UnityEngine;

/// <summary>
/// The player's saved progress (diamonds, upgrade levels, race wins and losses), kept through
/// PlayerPrefs.
/// </summary>
public class SSCloud {
    public static SSCloud Instance = new SSCloud ();

    public int GetInt (string key) {
        return PlayerPrefs.GetInt (key, 0);
    }

    public void SetInt (string key, int value) {
        PlayerPrefs.SetInt (key, value);
    }

    public void Save () {
        PlayerPrefs.Save ();
    }
}
