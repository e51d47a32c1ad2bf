using TMPro;
using UnityEngine;

/// <summary>
/// The name label over a racer.
/// </summary>
public class MyPlayerExtra : MonoBehaviour {
    public TextMeshPro username;
}
