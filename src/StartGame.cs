/*
 * Loads scene 1 from the title screen's start button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartGame : MonoBehaviour {

    public void startGame()
    {
        SceneManager.LoadScene(1);
    }
}
