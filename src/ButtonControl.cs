/*
 * Runs the two buttons of the result and pause menu. The left button acts on the current stage
 * status: it posts NEXT after a clear, RESTART after a game over, or loads scene 0 when everything
 * is done. The right button always loads scene 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonControl : MonoBehaviour {

    public void LButtonControl()
    {
        switch (StageManager.Instance.Status)
        {
            case STATUS.NORMAL:
                break;

            case STATUS.CLEAR:
                EventManager.Instance.PostNotification(EVENT_TYPE.NEXT, this, null);
                break;

            case STATUS.OVER:
                EventManager.Instance.PostNotification(EVENT_TYPE.RESTART, this, null);
                break;

            case STATUS.ALLDONE:
                SceneManager.LoadScene(0);
                break;
        }
        // Hiding the parent menu runs its OnDisable, which restores time and clears IsPaused. In
        // NORMAL status this is all the left button does, so it works as resume.
        transform.parent.gameObject.SetActive(false);
    }

    public void RButtonControl()
    {
        SceneManager.LoadScene(0);
    }
}
