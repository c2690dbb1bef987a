/*
 * Pauses the game while the menu window is shown and fills its labels from the stage status.
 * StageManager hides and then reshows the window whenever the status changes, so OnEnable rebuilds
 * the texts each time. OnDisable undoes the pause.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuWindow : MonoBehaviour {
    public Text InfoText;
    public Text LButtonText;
    public Text RButtonText;

    private STATUS status;

    private void OnEnable()
    {
        // A time scale of 0 freezes word falling, because it uses deltaTime, and stalls the
        // WaitForSeconds in word spawning.
        Time.timeScale = 0;
        StageManager.Instance.IsPaused = true;
        status = StageManager.Instance.Status;
        switch (status)
        {
            case STATUS.NORMAL:
                InfoText.text = "Pause";
                LButtonText.text = "Resume";
                RButtonText.text = "Home";
                break;
            case STATUS.CLEAR:
                // Shows the number of the stage just cleared, for example "Stage 5 Clear !!".
                InfoText.text = "Stage " + StageManager.Instance.StageNum + " Clear !!";
                LButtonText.text = "Next";
                RButtonText.text = "Home";
                break;
            case STATUS.OVER:
                InfoText.text = "Game Over T.T";
                LButtonText.text = "Restart";
                RButtonText.text = "Home";
                break;
            case STATUS.ALLDONE:
                InfoText.text = "ALL Done !!";
                LButtonText.text = "Home";
                RButtonText.text = "Home";
                break;
        }
    }

    private void OnDisable()
    {
        // Restores normal time and clears IsPaused, so Enter goes back to submitting words.
        Time.timeScale = 1;
        StageManager.Instance.IsPaused = false;
    }
}
