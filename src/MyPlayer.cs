using UnityEngine;

/// <summary>
/// The runner's own script. Its trigger contacts hand on to the GameController by the tag of what was
/// touched.
/// </summary>
public class MyPlayer : MonoBehaviour {
    public GameObject headParticle;
    Vector3 origPos;

    void Awake () {
        origPos = transform.position;
    }

    /// <summary>
    /// Back to the lane and height the runner was spawned at, keeping how far it has run.
    /// </summary>
    public void ResetToOrigPos () {
        Vector3 pos = transform.position;
        pos.x = origPos.x;
        pos.y = origPos.y;
        transform.position = pos;
    }

    void OnTriggerEnter (Collider other) {
        GameController gameController = FindObjectOfType<GameController> ();
        switch (other.tag) {
        case "Obstacle":
            gameController.ShowParticlesAtPlayer ();
            if (gameController.bSinglePlayer) {
                gameController.ShowGameOver ();
            }
            else {
                FindObjectOfType<SSPUNMultiplayerServices> ().RacerCrashed ();
            }
            break;
        case "Spring":
            gameController.SteppedOnSpring ();
            break;
        case "Target":
            gameController.ShowTargetParticlesAtPlayer ();
            break;
        case "Modak":
            other.gameObject.SetActive (false);
            // Off its tile's list, so the pool may hand it to a new tile without the old one taking it back.
            gameController.activeWorldTiles.ForEach (tile => tile.GetComponent<WorldTile> ().modaks.Remove (other.gameObject));
            gameController.SteppedOnDiamond ();
            break;
        case "ScorePoint":
            gameController.AddScorePoint ();
            break;
        }
    }
}
