/*
 * Loads the word list once and keeps it across scenes. It prefers words.txt next to the game data
 * and falls back to the bundled "words" resource when that file is missing or empty. The list is
 * split into one word per line, and getRandomWord picks entries uniformly for StageManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class WordParser : MonoBehaviour {

    private static WordParser instance = null;

    public Text systemText;
    
    FileInfo wordFile;
    StreamReader reader;
    private string[] WordDB;
    // Use this for initialization
    void Awake () {
        DontDestroyOnLoad(gameObject);
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // A duplicate returns before parsing, so the list is loaded only once.
            DestroyImmediate(gameObject);
            return;
        }

        string line;
        string totalWord = string.Empty;
        //외부 파일 우선 사용
        
        wordFile = new FileInfo(Application.dataPath + "/words.txt");
        if (wordFile != null && wordFile.Exists)
        {
            reader = wordFile.OpenText();
        }
        if (reader == null)
        {
            systemText.text = "words.txt not found or not readable";
        }
        else
        {
            while ((line = reader.ReadLine()) != null)
            {
                // Joins lines with '\n' and no trailing separator. Blank lines before the first
                // word are skipped, so lines "", "a", "b" become "a\nb".
                if (totalWord.Equals(string.Empty))
                {
                    totalWord += line;
                }
                else
                {
                    totalWord += '\n';
                    totalWord += line;
                }
            }
            reader.Close();
        }

        if (totalWord.Equals(string.Empty))
        {
            //만약 외부도 사용불가면 내부 사용
            
            TextAsset internalWords = Resources.Load("words") as TextAsset;
            totalWord = internalWords.text;
            // Drops the final character, so text ending in '\n' gives no blank last entry. For
            // example, "a\nb\n" becomes ["a","b"].
            totalWord = totalWord.Substring(0, totalWord.Length - 1);        
            WordDB = totalWord.Split('\n');           
            systemText.text = "Parsed " + WordDB.Length + " Words from Internal File";
        }

        else
        {
            WordDB = totalWord.Split('\n');
            systemText.text = "Parsed " + WordDB.Length + " Words from External File";
        }
    }
	public static WordParser Instance
    {
        get { return instance; }
    }

    public string getRandomWord()
    {
        // The integer Random.Range excludes the upper bound, so any index from 0 to Length − 1 can
        // be chosen.
        int randomIndex = Random.Range(0, WordDB.Length);
        return WordDB[randomIndex];
    }
    
}
