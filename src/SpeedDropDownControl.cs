/*
 * Links the speed dropdown to the shared game options. The dropdown index is used directly as the
 * speed level, 0 to 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeedDropDownControl : MonoBehaviour {
    Dropdown dropDown;
    // Use this for initialization
    void Start () {
        dropDown = GetComponent<Dropdown>();
        // Shows the stored speed when the scene opens.
        dropDown.value = GameOptionContainer.Instance.GameSpeedNumber;
    }
	
    public void OnValueChange(int i)
    {
        GameOptionContainer.Instance.GameSpeedNumber = i;
    }
}
