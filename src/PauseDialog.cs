/*
 * Pause dialog whose buttons and the Escape key either resume play or return to the menu. Both
 * paths resume the GameController from pause.
 */
using UnityEngine;

public class PauseDialog : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Escape acts like the continue button.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            ContinueAction();
        }
    }

    public void ContinueAction()
    {
        AudioManager.Instance.PlayButton1AudioClip();
        GameObject.FindObjectOfType<GameController>().ContinueFromPaused();
        // after clicking continue
        gameObject.SetActive(false);
    }

    public void MenuAction()
    {
        AudioManager.Instance.PlayButton1AudioClip();
        // after clicking menu
        SSPUNMultiplayerServices multiplayerScript = GameObject.FindObjectOfType<SSPUNMultiplayerServices>();
        // Unity's object truth test is false when no multiplayer service exists, so single-player
        // games skip EndIt.
        if (multiplayerScript)
        {
            multiplayerScript.EndIt();
        }

        GameObject.FindObjectOfType<GameController>().ContinueFromPaused();
        GameObject.FindObjectOfType<GameController>().ShowHelpNext();
        UnityEngine.SceneManagement.SceneManager.LoadScene("GamePlay");
    }
}
