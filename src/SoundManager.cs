using UnityEngine;

/// <summary>
/// Sits on the settings panel. Music and effects are on unless the player switched them off; the
/// panel's two toggles store the choice and raise AudioSettingsChanged.
/// </summary>
public class SoundManager : MonoBehaviour {
    public static bool IsSoundEnabled () {
        return PlayerPrefs.GetInt ("SoundEnabled", 1) == 1;
    }

    public static bool IsSoundSFXEnabled () {
        return PlayerPrefs.GetInt ("SoundSFXEnabled", 1) == 1;
    }

    public void SoundToggleAction (bool isOn) {
        StoreSetting ("SoundEnabled", isOn);
    }

    public void SoundSFXToggleAction (bool isOn) {
        StoreSetting ("SoundSFXEnabled", isOn);
    }

    void StoreSetting (string key, bool isOn) {
        PlayerPrefs.SetInt (key, isOn ? 1 : 0);
        PlayerPrefs.Save ();
        EventManager.TriggerEvent ("AudioSettingsChanged");
    }
}
