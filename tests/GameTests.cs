using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's own scenes through the engine's stand-in, in frames of the console's
/// length, typing and clicking as the console does.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// A file here replaces the built-in word list, as WordsTxtBesideTheProgramElseTheBuiltInList
    /// checks through the title's message.
    /// </summary>
    private static readonly string WordsFile = Application.dataPath + "/words.txt";

    public GameTests()
    {
        // Deleted before booting so the word list is the built-in one unless a test writes its own
        // and boots again.
        File.Delete(WordsFile);
        Boot();
    }

    public void Dispose()
    {
        File.Delete(WordsFile);
    }

    private static void Boot()
    {
        Scenes.Boot();
        // A few frames so that the title's Start has run before a test reads or clicks anything.
        Run(0.1f);
    }

    private static void Run(float seconds)
    {
        // About seconds × 30 frames. Adding the float step can produce one extra frame: 0.1 s
        // gives 3 or 4.
        for (float t = 0; t < seconds; t += ConsoleHost.FrameLength)
        {
            Engine.Frame(ConsoleHost.FrameLength);
        }
    }

    private static void RunUntil(Func<bool> done)
    {
        // The 3000-frame cap (100 s) makes a condition that never holds end the loop instead of
        // hanging; the assertion that follows then fails.
        for (int frame = 0; frame < 3000 && !done(); frame++)
        {
            Engine.Frame(ConsoleHost.FrameLength);
        }
    }

    /// <summary>
    /// A console line, then the frame that reads it.
    /// </summary>
    private static void Do(string line)
    {
        ConsoleHost.Perform(line);
        // A key that Perform presses is read only in the next frame, so this frame is what lets
        // the line take effect.
        Engine.Frame(ConsoleHost.FrameLength);
    }

    private static void Start(int stage, int speed)
    {
        // The stage number is 1-based, so /stage 5 selects dropdown index 4.
        Do("/stage " + stage);
        Do("/speed " + speed);
        Do("/start");
        Run(0.1f);
    }

    /// <summary>
    /// Types each word as it shows, until a menu opens.
    /// </summary>
    private static void PlayUntilMenu()
    {
        RunUntil(() =>
        {
            // done runs before each frame, so at most one word is typed per frame, matching the
            // host's one line a frame.
            WordObject word = Words.FirstOrDefault();
            if (word != null)
            {
                ConsoleHost.Perform(word.GetComponent<TextMesh>().text);
            }
            return MenuOpen;
        });
    }

    private static WordObject[] Words
    {
        get { return UnityEngine.Object.FindObjectsOfType<WordObject>(); }
    }

    private static bool MenuOpen
    {
        get { return Scenes.Window.gameObject.active; }
    }

    private static int Hearts
    {
        get { return Scenes.Manager.hearts.Count(h => h.active); }
    }

    private static string Shown(GameObject label)
    {
        return label.GetComponent<Text>().text;
    }

    private static string[] Texts()
    {
        StageManager manager = Scenes.Manager;
        return new[] { Shown(manager.stageText), Shown(manager.speedText), Shown(manager.pointText) };
    }

    private static string[] Menu()
    {
        return new[] { Scenes.Window.InfoText.text, Scenes.Window.LButtonText.text, Scenes.Window.RButtonText.text };
    }

    [Fact]
    public void TitleChoiceOpensTheGameAndHomeKeepsIt()
    {
        Start(5, 2);
        // Targets expected across these tests: 10 at stage 1, 11 at stages 4 and 5, 12 at stage 7,
        // and 16 at stages 19 and 20.
        Assert.Equal(new[] { "Stage 5", "중급", "0 / 11" }, Texts());
        Do("/esc");
        Do("/right");
        Run(0.1f);
        // Leaving through Home must restore Time.timeScale, which the menu had set to 0.
        Assert.Equal(1, Time.timeScale);
        // The title's dropdowns keep the last choice, so stage 5 reads back as index 4.
        Assert.Equal(new[] { 4, 2 }, new[] { Scenes.StageDropdown.value, Scenes.SpeedDropdown.value });
        Start(5, 2);
        Assert.Equal("Stage 5", Texts()[0]);
    }

    [Fact]
    public void WordsTxtBesideTheProgramElseTheBuiltInList()
    {
        int builtIn = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "words.txt")).Length;
        Assert.Equal("Parsed " + builtIn + " Words from Internal File", Scenes.SystemText.text);
        File.WriteAllText(WordsFile, "kiwi\nmango\n");
        Boot();
        Assert.Equal("Parsed 2 Words from External File", Scenes.SystemText.text);
        Start(1, 1);
        RunUntil(() => Words.Length > 0);
        // Both words come from the two-line file, and only one has spawned yet.
        Assert.Contains(Words.Single().GetComponent<TextMesh>().text, new[] { "kiwi", "mango" });
    }

    [Fact]
    public void StageStartsAfterTheCountdownAndSpawnsOneWordAtATime()
    {
        Start(7, 1);
        Assert.True(Scenes.Manager.countDown.active);
        Assert.Equal(new[] { "Stage 7", "초급", "0 / 12" }, Texts());
        // 2.5 s is still inside the 3 s countdown, so no word has spawned.
        Run(2.5f);
        Assert.Empty(Words);
        RunUntil(() => Words.Length > 0);
        Assert.False(Scenes.Manager.countDown.active);
        Vector3 at = Words.Single().transform.position;
        Assert.InRange(at.x, -4f, 4f);
        Assert.InRange(at.y, 3.5f, 4.5f);
        // Stage 7 of level 1: 2 - 0.75 * 6/20 = 1.775 s, give or take 2.5%, and the 0.1 s poll.
        Run(1.75f);
        Assert.Single(Words);
        Run(0.3f);
        Assert.Equal(2, Words.Length);
    }

    [Fact]
    public void AWordFallsAtTheLevelSpeedAndCostsAHeartBelowTheLine()
    {
        Start(1, 2);
        RunUntil(() => Words.Length > 0);
        WordObject word = Words.Single();
        float y = word.transform.position.y;
        Run(1f);
        // Compared to one decimal: speed option 2 falls 1.3 units over 30 frames.
        Assert.Equal(1.3f, y - word.transform.position.y, 1);
        Assert.Equal(3, Hearts);
        // Waits for destruction, since a destroyed word compares equal to null.
        RunUntil(() => word == null);
        Assert.True(word.transform.position.y <= -6);
        Assert.Equal(2, Hearts);
    }

    [Fact]
    public void TypingAWordRemovesItAndCountsIt()
    {
        Start(1, 1);
        RunUntil(() => Words.Length > 0);
        // Surrounding spaces are added to show that the entry is trimmed before it is matched.
        Do(" " + Words.Single().GetComponent<TextMesh>().text + " ");
        Assert.Empty(Words);
        Assert.Equal("1 / 10", Texts()[2]);
        Assert.Equal(string.Empty, Scenes.Field.text);
    }

    [Fact]
    public void OneEntryRemovesOneOfTwoSameWordsAndSpacesAloneAreIgnored()
    {
        File.WriteAllText(WordsFile, "kiwi\n");
        Boot();
        Start(1, 1);
        // With a one-word list, both spawned words are "kiwi".
        RunUntil(() => Words.Length == 2);
        Do("kiwi");
        Assert.Single(Words);
        Assert.Equal("1 / 10", Texts()[2]);
        Do("   ");
        Assert.Single(Words);
        // The all-spaces entry does not count as an attempt; only the "kiwi" entry does.
        Assert.Equal(1, Scenes.Manager.AttemptCount);
    }

    [Fact]
    public void NoHeartsClearsEveryWordShowsGameOverAndRestartPlaysTheStageAgain()
    {
        Start(4, 1);
        RunUntil(() => Hearts == 1);
        Assert.True(Words.Length >= 2);
        RunUntil(() => MenuOpen);
        Assert.Empty(Words);
        Assert.Equal(new[] { "Game Over T.T", "Restart", "Home" }, Menu());
        // A result menu stops time just as Pause does.
        Assert.Equal(0, Time.timeScale);
        // The menu button does nothing while a result menu shows.
        Do("/menu");
        Assert.True(MenuOpen);
        // Return on an empty field picks the menu's left choice, Restart here.
        Do(string.Empty);
        Assert.False(MenuOpen);
        Assert.Equal(new[] { "Stage 4", "초급", "0 / 11" }, Texts());
        Assert.Equal(3, Hearts);
        Assert.True(Scenes.Manager.countDown.active);
        RunUntil(() => Words.Length > 0);
        Assert.Single(Words);
    }

    [Fact]
    public void ClearingEveryWordShowsStageClearAndNextGoesOnPastStage20ToTheNextLevel()
    {
        Start(19, 0);
        PlayUntilMenu();
        Assert.Equal(new[] { "Stage 19 Clear !!", "Next", "Home" }, Menu());
        Assert.Equal("16 / 16", Texts()[2]);
        Assert.Empty(Words);
        Do(string.Empty);
        Assert.Equal(new[] { "Stage 20", "입문", "0 / 16" }, Texts());
        PlayUntilMenu();
        Assert.Equal("Stage 20 Clear !!", Menu()[0]);
        // After stage 20, Next moves to stage 1 of the next speed level.
        Do("/left");
        Assert.False(MenuOpen);
        Assert.Equal(new[] { "Stage 1", "초급", "0 / 10" }, Texts());
    }

    [Fact]
    public void ClearingStage30OnLevel3IsAllDoneAndGoesToTheTitle()
    {
        // The title offers stages 1 to 20; level 3 goes on to stage 30 by Next.
        Do("/speed 3");
        GameOptionContainer.Instance.ObjectiveStageNumber = 30;
        Do("/start");
        Run(0.1f);
        PlayUntilMenu();
        Assert.Equal(new[] { "ALL Done !!", "Home", "Home" }, Menu());
        Do("/left");
        // The title's text is live again, so the title scene has been rebuilt.
        Assert.False(Scenes.SystemText == null);
    }

    [Fact]
    public void PauseStopsTimeUntilResume()
    {
        Start(1, 1);
        RunUntil(() => Words.Length > 0);
        WordObject word = Words.Single();
        Do("/menu");
        Assert.Equal(new[] { "Pause", "Resume", "Home" }, Menu());
        float y = word.transform.position.y;
        Run(5f);
        // Exact equality holds because every frame's deltaTime is 0 while Time.timeScale is 0.
        Assert.Equal(y, word.transform.position.y);
        Assert.Single(Words);
        Do("/left");
        Assert.False(MenuOpen);
        Run(0.5f);
        Assert.True(word.transform.position.y < y);
    }
}
