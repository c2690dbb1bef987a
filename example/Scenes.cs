/*
 * Builds both scenes of the example in code, one method per build index, and keeps static
 * references to the objects the console host clicks and reads. Boot hands Title and Game to
 * Engine.Run, which calls a builder each time that scene loads. Each builder creates its objects
 * and wires their fields, then increments Loads so the host can tell that a new scene has
 * appeared. The title and game references are overwritten only when their own scene is built
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of the scene files: builds the title (scene 0) and the game (scene 1) in code
/// and keeps the objects that the console clicks and shows.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Incremented once per scene build; the host loop compares it with its last value and skips
    /// printing the screen on the frame a scene was built.
    /// </summary>
    public static int Loads;

    /// <summary>
    /// After the game loads, the title fields still hold their old objects, but those were
    /// destroyed and compare equal to null; Perform and Screen rely on this to tell which scene is
    /// showing.
    /// </summary>
    public static Text SystemText;
    public static Dropdown StageDropdown;
    public static Dropdown SpeedDropdown;
    public static StageDropDownControl StageControl;
    public static SpeedDropDownControl SpeedControl;
    public static StartGame StartButton;

    public static StageManager Manager;
    public static InputField Field;
    public static MenuWindow Window;
    public static MenuButton MenuButton;
    public static ButtonControl LeftButton;
    public static ButtonControl RightButton;

    public static void Boot()
    {
        // Title becomes build index 0 and Game index 1. Engine.Run destroys every existing object
        // first, so calling Boot again starts fresh.
        Engine.Run(Title, Game);
    }

    private static GameObject Make(string name, GameObject parent = null)
    {
        GameObject g = new GameObject(name);
        if (parent != null)
        {
            g.transform.parent = parent.transform;
        }
        return g;
    }

    private static Text Label(string name, GameObject parent = null)
    {
        return Make(name, parent).AddComponent<Text>();
    }

    private static void Title()
    {
        Loads++;
        SystemText = Label("SystemText");
        GameObject options = Make("GameOption");
        options.AddComponent<GameOptionContainer>();
        // Engine.Load sends Awake only after the builder returns, so this field and the others set
        // in the builders are already set when the scripts wake.
        options.AddComponent<WordParser>().systemText = SystemText;

        GameObject stage = Make("StageDropdown");
        StageDropdown = stage.AddComponent<Dropdown>();
        StageControl = stage.AddComponent<StageDropDownControl>();
        GameObject speed = Make("SpeedDropdown");
        SpeedDropdown = speed.AddComponent<Dropdown>();
        // Four options, 0 to 3, which is the range that Perform accepts for /speed.
        for (int level = 0; level <= 3; level++)
        {
            SpeedDropdown.options.Add(new Dropdown.OptionData(level.ToString()));
        }
        SpeedControl = speed.AddComponent<SpeedDropDownControl>();
        StartButton = Make("StartButton").AddComponent<StartGame>();
    }

    private static void Game()
    {
        Loads++;
        // First, so that its Awake runs before StageManager.OnEnable registers.
        Make("EventManager").AddComponent<EventManager>();

        // The spawn area near the top: 8 wide, 1 high, centred at y 4.
        GameObject spot = Make("GeneratingSpot");
        spot.transform.position = new Vector3(0, 4, 0);
        spot.transform.localScale = new Vector3(8, 1, 1);
        // The prefab is outside the scene and gets no messages; each spawned word is an
        // Instantiate copy of it.
        GameObject word = Engine.Prefab("Word");
        word.AddComponent<TextMesh>();
        // One entry per speed option. At level 2 a word falls 1.3 units a second, as the
        // falling-word test checks.
        word.AddComponent<WordObject>().speedCoeff = new float[] { 0.7f, 1f, 1.3f, 1.6f };

        GameObject menu = Make("MenuWindow");
        Window = menu.AddComponent<MenuWindow>();
        Window.InfoText = Label("InfoText", menu);
        GameObject left = Make("LeftButton", menu);
        LeftButton = left.AddComponent<ButtonControl>();
        Window.LButtonText = Label("Text", left);
        GameObject right = Make("RightButton", menu);
        RightButton = right.AddComponent<ButtonControl>();
        Window.RButtonText = Label("Text", right);
        // Deactivated while loading, so the window and its buttons are not woken at load; they
        // wake when the window is first shown.
        menu.SetActive(false);

        GameObject countDown = Make("CountDown");
        countDown.AddComponent<CountDown>();
        countDown.AddComponent<CountDownClip>();
        countDown.SetActive(false);

        Manager = Make("StageManager").AddComponent<StageManager>();
        Manager.generatingSpot = spot;
        Manager.wordPrefab = word;
        Manager.stageText = Label("StageText").gameObject;
        Manager.pointText = Label("PointText").gameObject;
        Manager.speedText = Label("SpeedText").gameObject;
        Manager.menuWindow = menu;
        Manager.countDown = countDown;
        Manager.hearts = new GameObject[] { Make("Heart1"), Make("Heart2"), Make("Heart3") };
        Manager.defaultGeneratingCoeff = new float[] { 2.5f, 2f, 1.5f, 1.25f };

        // Child 0 is the placeholder, child 1 the typed text that InputManager reads.
        GameObject field = Make("InputField");
        Field = field.AddComponent<InputField>();
        Label("Placeholder", field);
        Field.textComponent = Label("Text", field);
        field.AddComponent<InputManager>().menuWindow = menu;

        MenuButton = Make("MenuButton").AddComponent<MenuButton>();
        MenuButton.menuWindow = menu;
    }
}

/// <summary>
/// Plays the part of the countdown's animation clip, whose end calls CountDown.turnOff: 3 seconds
/// of scaled time from each showing.
/// </summary>
public class CountDownClip : MonoBehaviour
{
    public float length = 3;

    private float played;

    private void OnEnable()
    {
        // Reset on every enable, so each showing of the countdown runs its full length.
        played = 0;
    }

    private void Update()
    {
        // Time.deltaTime is scaled, so the countdown stands still while Time.timeScale is 0.
        played += Time.deltaTime;
        if (played >= length)
        {
            GetComponent<CountDown>().turnOff();
        }
    }
}
