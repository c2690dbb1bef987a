/*
 * Posts START, which makes StageManager begin spawning words, then hides the countdown object.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountDown : MonoBehaviour {
    
    public void turnOff()
    {
        EventManager.Instance.PostNotification(EVENT_TYPE.START, this, null);
        gameObject.SetActive(false);
    }
}
