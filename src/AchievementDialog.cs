using TMPro;
using UnityEngine;

/// <summary>
/// Brings the current achievement to the front for a few seconds, with a check mark once it is
/// completed.
/// </summary>
public class AchievementDialog : MonoBehaviour {
    public TextMeshProUGUI titleText;
    public GameObject checkMark;

    public void BringFront (string title) {
        titleText.text = title;
        gameObject.SetActive (true);
        Invoke ("Hide", 3f);
    }

    public void EnableCheckMark (bool enable) {
        checkMark.SetActive (enable);
    }

    void Hide () {
        gameObject.SetActive (false);
    }
}
