/*
 * Toggles the menu window from a button, but only during normal play, so result menus stay open.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour {
    public GameObject menuWindow;

    public void toggleMenu()
    {
        if (StageManager.Instance.Status == STATUS.NORMAL)
        {
            menuWindow.SetActive(!(menuWindow.active));
        }
    }
}
