/*
 * Runs one stage of the typing game. initiate resets the counters and shows the countdown. The
 * countdown posts START, which launches the GenerateWord coroutine to spawn falling words. Each
 * word's OnDestroy raises PassedWordCount, and once it reaches the stage total the coroutine opens
 * the clear or all-done menu. Losing every heart posts CLEAR to remove the words and opens the
 * game-over menu instead. The menu's NEXT or RESTART events lead back into initiate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public enum STATUS { NORMAL, CLEAR, OVER, ALLDONE }

public class StageManager : MonoBehaviour
{
    private static StageManager instance = null;
    private STATUS status;

    private int stageNum;
    /// <summary>
    /// Word count at stage 1 is this value plus 1 / wordGenerationCountIncreaseInterval (integer
    /// division).
    /// </summary>
    public int defaultWordGenerationCount = 10;
    public int wordGenerationCountIncreaseInterval = 3;
    private int maxWordGenerationCount;
    private int generatedWordCount;
    private int destroyedWordCount = 0;
    private int heart;
    private int attemptCount = 0;
    private int passedWordCount = 0;
    private bool isPaused = false;
    /// <summary>
    /// Indexed by the speed level, 0 to 3, to get the base spawn interval in seconds.
    /// </summary>
    public float[] defaultGeneratingCoeff;

    private float stageWordGeneratingInterval;

    private float wordGeneratingInterval;

    public GameObject generatingSpot;
    public GameObject wordPrefab;
    public GameObject stageText;
    public GameObject pointText;
    public GameObject speedText;
    public GameObject menuWindow;
    public GameObject countDown;
    public GameObject[] hearts;

    public int Heart
    {
        get { return heart; }
        set {
            // Setting the value also redraws the heart icons, so initiate assigns through this
            // property.
            heart = value;
            changeHeartImage();
            if (heart <= 0)
            {
                // CLEAR destroys every word on screen. StopAllCoroutines ends GenerateWord, so
                // StageClear cannot follow.
                EventManager.Instance.PostNotification(EVENT_TYPE.CLEAR, this, null);
                StopAllCoroutines();
                GameOver();
            }
        }
    }

    private Vector2 coordOrigin;
    private Vector2 coordRange;
    private Vector2 generatingCoord;

    [Range(0.1f, 10f)]
    public float minDistance = 1f;
    /// <summary>
    /// Reset to (0,0) by initiate, so the first word of a stage is spaced from the origin.
    /// </summary>
    private Vector2 lastGeneratingCoord;
    /// <summary>
    /// Caps the re-rolls for a spawn point. If none is far enough away, the last roll is used
    /// anyway.
    /// </summary>
    public int maxCollisionCheck = 50;

    private GameObject newWord;

    /// <summary>
    /// Label for each speed level, indexed by GameSpeedNumber 0 to 3.
    /// </summary>
    private string[] speedString = { "입문", "초급", "중급", "고급" };

    public STATUS Status
    {
        get { return status; }
        set { status = value; }
    }

    public int StageNum
    {
        get { return stageNum; }
        set {
            stageNum = value;
            // Writes the stage back to the shared options, so a restart or a later scene starts
            // from it.
            GameOptionContainer.Instance.ObjectiveStageNumber = stageNum;
        }
    }

    public int MaxWordGenerationCount
    {
        get { return maxWordGenerationCount; }
        set { maxWordGenerationCount = value; }
    }

    public int DestroyedWordCount
    {
        get { return destroyedWordCount; }
        set {
            destroyedWordCount = value;
            // Each change refreshes the "destroyed / total" label.
            updatePointText();
        }
    }

    public int AttemptCount
    {
        get { return attemptCount; }
        set {
            attemptCount = value;
            updatePointText();
        }
    }

    public int PassedWordCount
    {
        get { return passedWordCount; }
        set { passedWordCount = value; }
    }

    public bool IsPaused
    {
        get { return isPaused; }
        set { isPaused = value; }
    }

    public static StageManager Instance
    {
        get { return instance; }
    }

    public virtual void StartListening()
    {
        EventManager.Instance.AddListener(EVENT_TYPE.START, OnEvent);
        EventManager.Instance.AddListener(EVENT_TYPE.RESTART, OnEvent);
        EventManager.Instance.AddListener(EVENT_TYPE.NEXT, OnEvent);
    }

    public virtual void StopListening()
    {
        EventManager.Instance.RemoveListener(EVENT_TYPE.START, OnEvent);
        EventManager.Instance.RemoveListener(EVENT_TYPE.RESTART, OnEvent);
        EventManager.Instance.RemoveListener(EVENT_TYPE.NEXT, OnEvent);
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
        // Unity's overloaded != treats a destroyed component as null. A handler still registered
        // on a destroyed object therefore does nothing.
        if (this != null)
        {
            switch (E_type)
            {
                case EVENT_TYPE.START:
                    // Started by name, so StopAllCoroutines in OnDisable or at game over can end
                    // it.
                    StartCoroutine("GenerateWord");
                    break;
                case EVENT_TYPE.RESTART:
                    restart();
                    break;
                case EVENT_TYPE.NEXT:
                    goNextStage();
                    break;
                default:
                    break;
            }
        }
    }

    private void initiate()
    {
        int totalStageNum = GameOptionContainer.Instance.TotalStageNumber;
        Heart = 3;
        // Integer division. With the defaults of 10 and 3, stage 7 gives 10 + 7/3 = 12 words.
        maxWordGenerationCount = defaultWordGenerationCount + stageNum / wordGenerationCountIncreaseInterval;
        generatedWordCount = 0;
        // These fields are set directly, bypassing their setters; the label is refreshed once
        // below.
        destroyedWordCount = 0;
        attemptCount = 0;
        passedWordCount = 0;
        isPaused = false;
        status = STATUS.NORMAL;
        // Shortens the interval linearly with stage. With 20 stages, stage 11 subtracts 0.75 ×
        // 10/20 = 0.375 seconds from the speed's base value.
        stageWordGeneratingInterval = defaultGeneratingCoeff[GameOptionContainer.Instance.GameSpeedNumber] - 0.75f * ((stageNum - 1) / (float)totalStageNum);
        speedText.GetComponent<Text>().text = speedString[GameOptionContainer.Instance.GameSpeedNumber];
        menuWindow.SetActive(false);
        lastGeneratingCoord.x = 0;
        lastGeneratingCoord.y = 0;
        stageText.GetComponent<Text>().text = "Stage " + stageNum;
        updatePointText();
        // Showing the countdown leads to its START post, which begins spawning.
        countDown.SetActive(true);
    }

    private void restart()
    {
        // Replays the stage stored in the options, which is the current one.
        StageNum = GameOptionContainer.Instance.ObjectiveStageNumber;
        initiate();
    }

    private void goNextStage()
    {
        int nextStage = stageNum + 1;
        // At speeds 0 to 2, finishing the last stage raises the speed and returns to stage 1. For
        // example, speed 1 stage 20 becomes speed 2 stage 1. At speed 3 the stage keeps counting
        // past the total.
        if (GameOptionContainer.Instance.GameSpeedNumber < 3 && nextStage > GameOptionContainer.Instance.TotalStageNumber)
        {
            GameOptionContainer.Instance.GameSpeedNumber++;
            GameOptionContainer.Instance.ObjectiveStageNumber = 1;
            stageNum = GameOptionContainer.Instance.ObjectiveStageNumber;
        }
        else
        {
            GameOptionContainer.Instance.ObjectiveStageNumber = nextStage;
            stageNum = nextStage;
        }
        initiate();
    }

    // Use this for initialization
    private void Start()
    {
        // The singleton is assigned in Start, so other scripts can reach Instance only after this
        // runs.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            DestroyImmediate(this);
        }
        Heart = 3;
        StageNum = GameOptionContainer.Instance.ObjectiveStageNumber;
        coordOrigin.x = generatingSpot.transform.position.x;
        coordOrigin.y = generatingSpot.transform.position.y;
        // The spawn area is a rectangle centered on generatingSpot, and its scale gives the full
        // size. A scale of 8×2 allows x ±4 and y ±1 around the spot.
        coordRange.x = generatingSpot.transform.localScale.x / 2;
        coordRange.y = generatingSpot.transform.localScale.y / 2;

        initiate();
    }

    private bool isApart(Vector2 lastCoord, Vector2 newCoord)
    {
        // Compares the squared distance with minDistance. Points (0,0) and (0.6,0.8) give 0.36 +
        // 0.64 = 1, which counts as apart when minDistance is 1.
        return (Mathf.Pow(lastCoord.x - newCoord.x, 2) + Mathf.Pow(lastCoord.y - newCoord.y, 2) >= minDistance);
    }

    private void changeHeartImage()
    {
        // hearts[0] is the last icon to remain. Any value other than 1 to 3 hides all three.
        switch (heart)
        {
            case 3:
                hearts[2].SetActive(true);
                hearts[1].SetActive(true);
                hearts[0].SetActive(true);
                break;
            case 2:
                hearts[2].SetActive(false);
                hearts[1].SetActive(true);
                hearts[0].SetActive(true);
                break;
            case 1:
                hearts[2].SetActive(false);
                hearts[1].SetActive(false);
                hearts[0].SetActive(true);
                break;
            default:
                hearts[2].SetActive(false);
                hearts[1].SetActive(false);
                hearts[0].SetActive(false);
                break;
        }
    }

    void GameOver()
    {
        // Hiding and then reshowing the window forces MenuWindow.OnEnable to run with the new
        // status, even if the pause menu was already open.
        menuWindow.SetActive(false);
        status = STATUS.OVER;
        menuWindow.SetActive(true);
    }

    void StageClear()
    {
        menuWindow.SetActive(false);
        status = STATUS.CLEAR;
        menuWindow.SetActive(true);
    }

    void AllDone()
    {
        menuWindow.SetActive(false);
        status = STATUS.ALLDONE;
        menuWindow.SetActive(true);
    }

    private void updatePointText()
    {
        // For example, 4 destroyed out of 12 displays "4 / 12".
        pointText.GetComponent<Text>().text = destroyedWordCount + " / " + maxWordGenerationCount;
    }

    IEnumerator GenerateWord()
    {
        // Ends only when every spawned word has been destroyed, whether typed, fallen or cleared.
        // Spawning alone does not end it.
        while (passedWordCount < maxWordGenerationCount)
        {
            // Once all words are out, the loop only polls every 0.1 seconds for the rest to leave.
            if (generatedWordCount < maxWordGenerationCount)
            {
                for (int i = 0; i < maxCollisionCheck; ++i)
                {
                    generatingCoord.x = coordOrigin.x + Random.Range(-1 * coordRange.x, coordRange.x);
                    generatingCoord.y = coordOrigin.y + Random.Range(-1 * coordRange.y, coordRange.y);
                    if (isApart(lastGeneratingCoord, generatingCoord))
                    {
                        break;
                    }
                }
                lastGeneratingCoord = generatingCoord;

                //Creating Word
                newWord = Instantiate(wordPrefab, generatingCoord, Quaternion.identity);
                // Set right after Instantiate, before the word's Start runs, so the word reads
                // this as its own text.
                newWord.GetComponent<TextMesh>().text = WordParser.Instance.getRandomWord();

                //Interval Generator
                wordGeneratingInterval = stageWordGeneratingInterval * Random.Range(0.975f, 1.025f);

                generatedWordCount++;
                yield return new WaitForSeconds(wordGeneratingInterval);
            }
            yield return new WaitForSeconds(0.1f);
        }
        // At speed 3 the stage number goes past the total, so with 20 stages play continues until
        // stage 30 here.
        if(GameOptionContainer.Instance.GameSpeedNumber == 3 && stageNum == 30)
        {
            AllDone();
        }
        else
        {
            StageClear();
        }
    }

}
