using TMPro;
using UnityEngine;

/// <summary>
/// Asks for the name shown over the runner in a race, then goes on to the race.
/// </summary>
public class TypeYourNameDialog : MonoBehaviour {
    public TMP_InputField nameField;

    public void OkAction () {
        string playerName = nameField.text.Trim ();
        // An empty name keeps the dialog open.
        if (playerName.Length == 0) {
            return;
        }
        PlayerPrefs.SetString ("PlayerName", playerName);
        PlayerPrefs.Save ();
        gameObject.SetActive (false);
        FindObjectOfType<GameController> ().MultiplayerPlayAction ();
    }
}
