using TMPro;
using UnityEngine;

/// <summary>
/// Brings the diamonds just won to the front for a few seconds.
/// </summary>
public class DiamondsDialog : MonoBehaviour {
    public TextMeshProUGUI countText;

    public void BringFront (int count) {
        countText.text = "+" + count;
        gameObject.SetActive (true);
        Invoke ("Hide", 2f);
    }

    void Hide () {
        gameObject.SetActive (false);
    }
}
