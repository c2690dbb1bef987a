/*
 * Fills the stage dropdown with entries "1" through the total stage count and keeps it in step
 * with the objective stage. Dropdown indices are zero-based while stages start at 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StageDropDownControl : MonoBehaviour {
    Dropdown dropDown;
    // Use this for initialization    
    void Start () {
        dropDown = GetComponent<Dropdown>();
        List<Dropdown.OptionData> list = new List<Dropdown.OptionData>();
        // With the default total of 20, this yields options "1" to "20" at indices 0 to 19.
        for (int i = 1; i <= GameOptionContainer.Instance.TotalStageNumber; ++i)
        {
            list.Add(new Dropdown.OptionData(i.ToString()));
        }
        dropDown.options = list;
        // Stage 1 selects index 0.
        dropDown.value = GameOptionContainer.Instance.ObjectiveStageNumber - 1;
    }

    public void OnvalueChanged(int i)
    {
        // Index i stands for stage i + 1, so index 4 selects stage 5.
        GameOptionContainer.Instance.ObjectiveStageNumber = i + 1;
    }
    
}
