/*
 * A falling word spawned by StageManager. It moves down at a speed set by the speed level and
 * stage. It destroys itself when its text is typed, when CLEAR is posted, or when it drops below
 * destroyHeight, which costs a heart. Each destroy path runs OnDestroy, and the resulting
 * PassedWordCount tells GenerateWord when the stage is finished.
 */
using UnityEngine;
using UnityEngine.UI;

public class WordObject : MonoBehaviour
{
    /// <summary>
    /// Indexed by the speed level, 0 to 3, to get the base fall speed.
    /// </summary>
    public float[] speedCoeff;
    public float destroyHeight = -6;

    private float speed;
    private int stageNum;
    private TextMesh textMesh;
    private string selfText;

    public virtual void StartListening()
    {
        EventManager.Instance.AddListener(EVENT_TYPE.TYPED, OnEvent);
        EventManager.Instance.AddListener(EVENT_TYPE.CLEAR, OnEvent);
    }

    public virtual void StopListening()
    {
        EventManager.Instance.RemoveListener(EVENT_TYPE.TYPED, OnEvent);
        EventManager.Instance.RemoveListener(EVENT_TYPE.CLEAR, OnEvent);
    }

    public void OnEnable()
    {
        StartListening();
    }
    public void OnDisable()
    {
        StopAllCoroutines();
        StopListening();
    }

    public virtual void OnEvent(EVENT_TYPE E_type, Component Sender, object Param = null)
    {
        if (this != null)
        {
            switch (E_type)
            {
                case EVENT_TYPE.TYPED:
                    // Param carries the submitted text from InputManager.
                    if (doesThisTextTyped((string)Param))
                    {
                        StageManager.Instance.DestroyedWordCount++;
                        // Stops the TYPED dispatch, so no other word with the same text is removed
                        // by this press.
                        EventManager.Instance.WordDestroyed = true;
                        Destroy(gameObject);
                    }
                    break;
                case EVENT_TYPE.CLEAR:
                    Destroy(gameObject);
                    break;
                default:
                    break;
            }
        }
    }

    private bool doesThisTextTyped(string param)
    {
        // Both sides are trimmed, so " cat " matches "cat". This also drops a trailing '\r' left
        // on words split only on '\n'. The comparison is case-sensitive.
        if (selfText.Trim().Equals(param.Trim()))
        {
            return true;
        }
        return false;
    }

    // Use this for initialization
    void Start()
    {
        int totalStageNum = GameOptionContainer.Instance.TotalStageNumber;
        textMesh = GetComponent<TextMesh>();
        selfText = textMesh.text;
        stageNum = StageManager.Instance.StageNum;
        // Raises speed linearly with stage. With 20 stages, stage 11 adds 0.15 × 10/20 = 0.075 to
        // the base.
        speed = speedCoeff[GameOptionContainer.Instance.GameSpeedNumber] + 0.15f * ((stageNum - 1) / (float)totalStageNum) ;
    }

    // Update is called once per frame
    void Update()
    {
        // Scaled by deltaTime, so the word does not move while the menu sets the time scale to 0.
        transform.Translate(speed * Vector3.down * Time.deltaTime);
        if (transform.position.y <= destroyHeight)
        {
            // If this removes the last heart, the setter posts CLEAR and opens game over.
            StageManager.Instance.Heart -= 1;
            Destroy(gameObject);
        }
    }

    private void OnDestroy()
    {
        // Runs for every way the word disappears, so GenerateWord's loop can tell when the stage
        // has emptied.
        StageManager.Instance.PassedWordCount++;
    }
}
