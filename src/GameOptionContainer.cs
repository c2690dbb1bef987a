/*
 * Holds the chosen stage, speed level and stage total in a single object that persists across
 * scene loads. The menu dropdowns write these values, and StageManager and WordObject read them
 * during play. The defaults are stage 1, speed 1 and 20 stages.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOptionContainer : MonoBehaviour
{
    private static GameOptionContainer instance = null;
    private int objectiveStageNumber;
    private int gameSpeedNumber;
    private int totalStageNumber;
    public int ObjectiveStageNumber
    {
        get { return objectiveStageNumber; }
        set { objectiveStageNumber = value; }
    }
    public int GameSpeedNumber
    {
        get { return gameSpeedNumber; }
        set { gameSpeedNumber = value; }
    }
    public int TotalStageNumber
    {
        get { return totalStageNumber; }
        set { totalStageNumber = value; }
    }

    public static GameOptionContainer Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        // These defaults are set on every copy. A duplicate is destroyed right away, so the
        // surviving instance keeps its values when a scene reloads.
        objectiveStageNumber = 1;
        gameSpeedNumber = 1;
        totalStageNumber = 20;
        // Applied before the duplicate check; a second copy destroys its whole GameObject.
        DontDestroyOnLoad(gameObject);
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            DestroyImmediate(gameObject);
        }

    }   
}
