using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The example host: runs about 30 frames a second and reads console lines on another thread. A
/// plain line is typed into the input field and Return is pressed; a line that begins with / is a
/// click or the Esc key. It prints the screen when it changes, and ends at the end of input.
/// </summary>
public static class ConsoleHost
{
    public const float FrameLength = 1 / 30f;

    public static void Main()
    {
        BlockingCollection<string> lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        Scenes.Boot();
        Stopwatch clock = Stopwatch.StartNew();
        string shown = null;
        string wordsShown = "  words: ";
        double wordsAt = 0;
        int loads = Scenes.Loads;
        for (long frame = 1; !lines.IsCompleted; frame++)
        {
            Engine.Frame(FrameLength);
            // One line a frame, as one Return a frame is all the input field reads.
            if (lines.TryTake(out string line))
            {
                Perform(line);
            }
            Thread.Sleep(Math.Max(0, (int)(frame * 1000 * FrameLength - clock.ElapsedMilliseconds)));
            // A new scene shows after its first frame.
            if (loads != Scenes.Loads)
            {
                loads = Scenes.Loads;
                continue;
            }
            string screen = Screen();
            if (screen != shown)
            {
                Console.WriteLine(shown = screen);
            }
            if (clock.Elapsed.TotalSeconds < wordsAt + 1)
            {
                continue;
            }
            string words = "  words: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<WordObject>().Select(w => w.GetComponent<TextMesh>().text + " " + w.transform.position.y.ToString("0.0")));
            if (words != wordsShown)
            {
                Console.WriteLine(wordsShown = words);
                wordsAt = clock.Elapsed.TotalSeconds;
            }
        }
    }

    /// <summary>
    /// Title: /stage N, /speed N, /start. Game: /esc, /menu, and /left, /right on the open menu.
    /// </summary>
    public static void Perform(string line)
    {
        bool title = Scenes.SystemText != null;
        bool game = Scenes.Field != null;
        if (!line.StartsWith("/"))
        {
            if (game)
            {
                Scenes.Field.text = line;
                Engine.Press("return");
            }
            return;
        }
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int n = words.Length > 1 && int.TryParse(words[1], out int number) ? number : -1;
        bool menu = game && Scenes.Window.gameObject.active;
        switch (words[0])
        {
            case "/stage" when title && n >= 1 && n <= Scenes.StageDropdown.options.Count:
                Scenes.StageDropdown.value = n - 1;
                Scenes.StageControl.OnvalueChanged(n - 1);
                break;
            case "/speed" when title && n >= 0 && n < Scenes.SpeedDropdown.options.Count:
                Scenes.SpeedDropdown.value = n;
                Scenes.SpeedControl.OnValueChange(n);
                break;
            case "/start" when title:
                Scenes.StartButton.startGame();
                break;
            case "/esc" when game:
                Engine.Press("escape");
                break;
            case "/menu" when game:
                Scenes.MenuButton.toggleMenu();
                break;
            case "/left" when menu:
                Scenes.LeftButton.LButtonControl();
                break;
            case "/right" when menu:
                Scenes.RightButton.RButtonControl();
                break;
        }
    }

    private static string Screen()
    {
        if (Scenes.SystemText != null)
        {
            return "Title | " + Scenes.SystemText.text + " | stage " + Choice(Scenes.StageDropdown) + " | speed " + Choice(Scenes.SpeedDropdown);
        }
        StageManager manager = Scenes.Manager;
        string screen = Shown(manager.stageText) + " | " + Shown(manager.speedText) + " | " + Shown(manager.pointText)
            + " | hearts " + manager.hearts.Count(h => h.active) + (manager.countDown.active ? " | countdown" : string.Empty);
        if (Scenes.Window.gameObject.active)
        {
            screen += "\n  " + Scenes.Window.InfoText.text + " | /left " + Scenes.Window.LButtonText.text + " | /right " + Scenes.Window.RButtonText.text;
        }
        return screen;
    }

    private static string Choice(Dropdown dropdown)
    {
        return dropdown.options[dropdown.value].text;
    }

    private static string Shown(GameObject label)
    {
        return label.GetComponent<Text>().text;
    }
}
