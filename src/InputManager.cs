/*
 * Turns keyboard input into game events. On Enter during play, a non-blank typed line is posted as
 * TYPED and counted as an attempt. While the menu is open, Enter does what the menu's left button
 * does. Escape toggles the pause menu during normal play.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InputManager : MonoBehaviour
{
    public GameObject menuWindow;

    private InputField inputField;
    private Text typedText;
    private STATUS status;
    // Use this for initialization
    void Start()
    {
        inputField = GetComponent<InputField>();
        // The second child holds the Text that shows what was typed into the field.
        typedText = transform.GetChild(1).GetComponent<Text>();
        inputField.Select();
    }

    // Update is called once per frame
    void Update()
    {
        // Focus is forced back onto the field every frame, so typing never needs a click.
        inputField.ActivateInputField();
        inputField.Select();
        if (Input.GetKeyDown("return"))
        {
            if (!StageManager.Instance.IsPaused)
            {
                // Blank or spaces-only input is ignored. For example, "   " becomes empty after
                // the spaces are removed, so it neither posts nor counts as an attempt.
                if (!typedText.text.Replace(" ", string.Empty).Equals(string.Empty))
                {
                    // Must be cleared before posting, or the TYPED dispatch would skip every word.
                    EventManager.Instance.WordDestroyed = false;
                    EventManager.Instance.PostNotification(EVENT_TYPE.TYPED, this, typedText.text);
                    inputField.text = string.Empty;
                    StageManager.Instance.AttemptCount++;
                }
            }
            else
            {
                // Same actions as the left menu button. NORMAL falls through to closing the menu,
                // which resumes play.
                status = StageManager.Instance.Status;
                switch (status)
                {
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
                // Hiding the menu runs MenuWindow.OnDisable, which sets the time scale back to 1
                // and clears the pause flag.
                menuWindow.SetActive(false);
            }
        }
        if (Input.GetKeyDown("escape") && StageManager.Instance.Status == STATUS.NORMAL)
        {
            // Esc opens the menu when running and closes it when paused, during normal play only so
            // result menus cannot be dismissed.
            menuWindow.SetActive(!StageManager.Instance.IsPaused);
        }
    }
}
