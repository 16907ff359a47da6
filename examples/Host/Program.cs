// The engine host's part, on the Unity stand-in in stubs/UnityEngine: it builds the three scenes
// (engine scenes are not written), turns typed commands into clicks, time and coins, and prints the
// screen after each.
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Host
{
    /// <summary>
    /// Longest step of the clock during "wait". A coroutine's wait therefore ends on a frame
    /// boundary at or just past its due time: "wait 1" runs eight frames of 0.125 s, and a 2 s wait
    /// started at a frame resumes on the sixteenth one after it.
    /// </summary>
    const float FrameTime = 0.125f;

    /// <summary>
    /// Set through Application.quitting; Main stops reading commands once it is true.
    /// </summary>
    public bool Quit { get; private set; }

    public Host()
    {
        // The scene manager calls Build with the name of every scene it loads, so this must be set
        // before the first frame carries out a load.
        SceneManager.sceneBuilder = Build;
        Application.quitting += () => Quit = true;
        // LoadScene only records the name. The zero-length frame after it builds the menu and runs
        // its Awake and Start calls without moving the clock.
        SceneManager.LoadScene("MainMenu");
        PlayerLoop.RunFrame(0);
    }

    public static void Main()
    {
        Host host = new Host();
        Console.Write(host.Screen());
        string line;
        // Ends on quit or at the end of input, where ReadLine returns null. The screen is printed
        // after every line, even an unknown one.
        while (!host.Quit && (line = Console.ReadLine()) != null)
        {
            host.Command(line);
            Console.Write(host.Screen());
        }
    }

    /// <summary>
    /// One typed line: a shown button's name clicks it, "wait S" lets S seconds pass frame by frame,
    /// "coin N" drives the player into N coins, "prefs" prints the stored preferences.
    /// </summary>
    public void Command(string line)
    {
        // Runs of spaces collapse, so "wait   2" parses like "wait 2". An empty line leaves
        // command empty and reaches the unknown message.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        if (command == "wait" && words.Length == 2 && float.TryParse(words[1], out float seconds))
        {
            // The last frame takes the remainder: "wait 0.3" runs frames of 0.125, 0.125 and about
            // 0.05 s. A zero or negative count runs no frame at all.
            for (float left = seconds; left > 0; left -= FrameTime)
            {
                PlayerLoop.RunFrame(Math.Min(left, FrameTime));
            }
        }
        else if (command == "coin" && words.Length <= 2 && GameObject.Find("Player") is GameObject player && int.TryParse(words.Length == 2 ? words[1] : "1", out int coins))
        {
            // Needs an active object named Player, so it works only while GamePlay is loaded.
            // "coin" alone means one, and a count of zero or less adds none.
            for (int i = 0; i < coins; i++)
            {
                // Each coin is a new root object of the active scene, tagged Coins, with a
                // disabled AudioSource and a MeshRenderer. Screen lists it as Coin for as long as
                // that renderer stays enabled.
                GameObject coin = new GameObject("Coin") { tag = "Coins" };
                coin.AddComponent<AudioSource>().enabled = false;
                coin.AddComponent<MeshRenderer>();
                // SendMessage hands the coin's collider to OnTriggerEnter on every script of the
                // player, private or not. An exception thrown there is logged and the loop goes on
                // with the next coin.
                player.SendMessage("OnTriggerEnter", coin.AddComponent<MeshCollider>());
            }
        }
        else if (command == "prefs" && words.Length == 1)
        {
            // Before any preference is set the file may not exist, and then nothing is printed.
            Console.Write(File.Exists(PlayerPrefs.FilePath) ? File.ReadAllText(PlayerPrefs.FilePath) : "");
        }
        else if (words.Length == 1 && GameObject.Find(command) is GameObject shown && shown.GetComponent<Button>() is Button button)
        {
            // GameObject.Find returns the first active object of that name in creation order. A
            // button inside a hidden panel is therefore unknown, and of two shown buttons with one
            // name the earlier one gets the click. A locked button takes the click silently.
            if (button.interactable)
            {
                button.onClick.Invoke();
            }
        }
        else
        {
            Console.WriteLine("unknown: " + line + " (no such command, or no shown button of that name)");
        }
        // Every command ends with a zero-length frame. A scene load asked for by a click is
        // carried out, and coroutines whose wait is already over resume, before the screen is
        // printed.
        PlayerLoop.RunFrame(0);
    }

    public string Screen()
    {
        // Root objects come in creation order, each followed by its shown children, indented two
        // spaces per level.
        StringBuilder screen = new StringBuilder("== " + SceneManager.GetActiveScene().name + " ==\n");
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            Print(root.transform, "", screen);
        }
        return screen.Append($"timeScale {Time.timeScale}, volume {AudioListener.volume}, pause {AudioListener.pause}\n").ToString();
    }

    /// <summary>
    /// Prints a shown object, that is active with its parents and not a coin whose renderer is off,
    /// and its shown children.
    /// </summary>
    static void Print(Transform transform, string indent, StringBuilder screen)
    {
        GameObject shown = transform.gameObject;
        // A hidden object hides its whole subtree, because children are printed only from here. A
        // disabled MeshRenderer hides an object even while it is active.
        if (!shown.activeInHierarchy || shown.GetComponent<MeshRenderer>() is MeshRenderer renderer && !renderer.enabled)
        {
            return;
        }
        screen.Append(indent + shown.name);
        if (shown.GetComponent<Text>() is Text text)
        {
            screen.Append(": " + text.text);
        }
        if (shown.GetComponent<Button>() is Button button && !button.interactable)
        {
            screen.Append(" (locked)");
        }
        if (shown.GetComponent<Image>() is Image image)
        {
            // An Image with no sprite prints as "[]".
            screen.Append(" [" + image.sprite?.name + "]");
        }
        if (shown.GetComponent<Animator>() is Animator animator)
        {
            screen.Append(animator.enabled ? " (Animator on)" : " (Animator off)");
        }
        if (shown.GetComponent<PlayerController>())
        {
            // Position and rotation use the two-decimal formats of Vector3 and Quaternion, which
            // the tests compare against.
            screen.Append($" at {transform.position} rotation {transform.rotation}");
        }
        screen.Append('\n');
        foreach (Transform child in transform)
        {
            Print(child, indent + "  ", screen);
        }
    }

    static void Build(string scene)
    {
        // A name with no case builds nothing, so the loaded scene stays empty.
        switch (scene)
        {
            case "MainMenu":
                BuildMainMenu();
                break;
            case "GamePlay":
                BuildGamePlay();
                break;
            case "Loading":
                // The Loading scene is a single root object whose script gets the usual Awake and
                // Start calls.
                Make("Loading", null).AddComponent<Loading>();
                break;
        }
    }

    static void BuildMainMenu()
    {
        // Among the panels only MainPanel starts active. The others stay hidden until a
        // LevelSelection handler shows them through the fields filled here.
        GameObject canvas = Make("Canvas", null);
        LevelSelection menu = canvas.AddComponent<LevelSelection>();
        menu.MainPanel = Make("MainPanel", canvas.transform);
        menu.CashWindow = Make("CashWindow", canvas.transform, false);
        menu.CarSelectionPanel = Make("CarSelectionPanel", canvas.transform, false);
        menu.LevelPanelSingleRace = Make("LevelPanelSingleRace", canvas.transform, false);
        menu.LoadingPanel = Make("LoadingPanel", canvas.transform, false);
        menu.SettingPanel = Make("SettingPanel", canvas.transform, false);
        menu.QuitPanel = Make("QuitPanel", canvas.transform, false);
        menu.InAppPanel = Make("InAppPanel", canvas.transform, false);
        menu.NoCoinsPanel = Make("NoCoinsPanel", canvas.transform, false);

        // Each of these buttons is named after the LevelSelection method it calls, so typing
        // "OnPlaybutton" runs menu.OnPlaybutton.
        Buttons(menu.MainPanel.transform, menu, "OnPlaybutton", "OnSettingPanelOnbutton", "OnExitbutton", "OnMoreByDev", "RateUs");
        GameObject soundButton = Make("SoundButton", menu.MainPanel.transform);
        soundButton.AddComponent<Image>();
        SoundOnOff sound = soundButton.AddComponent<SoundOnOff>();
        sound.SoundButton = soundButton;
        // Sprites differ only by name, which Screen prints in brackets.
        sound.SoundOnSprite = new Sprite { name = "SoundOn" };
        sound.SoundOffSprite = new Sprite { name = "SoundOff" };
        soundButton.AddComponent<Button>().onClick.AddListener(sound.SoundOnOffSprite);

        menu.CashText = MakeText("CashText", menu.CashWindow.transform, "");
        Buttons(menu.CashWindow.transform, menu, "OnInappPanel");
        Buttons(menu.InAppPanel.transform, menu, "OnRewardedButton", "OnRewardedPanelOff");
        Buttons(menu.QuitPanel.transform, menu, "OnYes", "OnNo");

        Transform cars = menu.CarSelectionPanel.transform;
        // NextButton and the level buttons are bound by hand because their names differ from their
        // handlers. The four price texts and buy buttons start hidden.
        menu.NextButton = MakeButton("NextButton", cars, menu.OnBikeSelect, true);
        Buttons(cars, menu, "OnClickCarSelect", "OnClickCarSelectionBack");
        menu.BessHazar = MakeText("BessHazar", cars, "5000", false).gameObject;
        menu.TeesHazar = MakeText("TeesHazar", cars, "10000", false).gameObject;
        menu.ChaleesHazar = MakeText("ChaleesHazar", cars, "15000", false).gameObject;
        menu.PachasHazar = MakeText("PachasHazar", cars, "20000", false).gameObject;
        menu.BeesBuyButton = MakeButton("BeesBuyButton", cars, menu.OnBuyClick20000, false);
        menu.TeesBuyButton = MakeButton("TeesBuyButton", cars, menu.OnBuyClick30000, false);
        menu.ChaleesBuyButton = MakeButton("ChaleesBuyButton", cars, menu.OnBuyClick40000, false);
        menu.PachasBuyButton = MakeButton("PachasBuyButton", cars, menu.OnBuyClick50000, false);
        menu.LockImage1 = Make("LockImage1", cars, false);
        menu.LockImage2 = Make("LockImage2", cars, false);
        menu.LockImage3 = Make("LockImage3", cars, false);
        menu.LockImage4 = Make("LockImage4", cars, false);

        menu.b = new Button[10];
        for (int i = 0; i < 10; i++)
        {
            // A fresh copy on each pass for the lambda below to capture. Capturing the shared loop
            // variable i instead would make every level button call OnLevelSelect with the loop's
            // final value.
            int level = i + 1;
            menu.b[i] = MakeButton("Level" + level, menu.LevelPanelSingleRace.transform, () => menu.OnLevelSelect(level), true).GetComponent<Button>();
            // Every level button but Level1 starts with an active lockimage child.
            Make("lockimage", menu.b[i].transform, i > 0);
        }
        Buttons(menu.LevelPanelSingleRace.transform, menu, "OnCllickLevelBack");

        menu.Steering = Make("Steering", menu.SettingPanel.transform);
        menu.Touch = Make("Touch", menu.SettingPanel.transform, false);
        menu.Tilt = Make("Tilt", menu.SettingPanel.transform, false);
        Buttons(menu.SettingPanel.transform, menu, "OnControlSelect", "OnSettingsClose");

        // Cylender is a root object outside the canvas. Its Animator starts off, and DFire is the
        // only vehicle shown at first.
        menu.Cylender = Make("Cylender", null);
        menu.Cylender.AddComponent<Animator>().enabled = false;
        menu.DfireCar = Make("DFire", menu.Cylender.transform);
        menu.Bullet350 = Make("Bullet350", menu.Cylender.transform, false);
        menu.AvengerRace = Make("AvengerRace", menu.Cylender.transform, false);
        menu.ForceZ = Make("ForceZ", menu.Cylender.transform, false);
        menu.Monster = Make("Monster", menu.Cylender.transform, false);
    }

    static void BuildGamePlay()
    {
        // Player, each LevelMap and each start position are root objects. The maps and starts are
        // hidden, and Levels and LevelStartPosition hold them at the level number minus one.
        PlayerController player = Make("Player", null).AddComponent<PlayerController>();
        player.Player = player.gameObject;
        player.Levels = new GameObject[10];
        player.LevelStartPosition = new GameObject[10];
        player.MainCanvas = Make("MainCanvas", null);
        Transform canvas = player.MainCanvas.transform;
        Transform hud = Make("PlayUI", canvas, false).transform;
        player.TimeText = MakeText("TimeText", hud, "");
        player.CoinCounterText = MakeText("CoinCounterText", hud, "0");
        for (int i = 0; i < 10; i++)
        {
            player.Levels[i] = Make("LevelMap" + (i + 1), null, false);
            Transform start = Make("LevelStartPosition" + (i + 1), null, false).transform;
            // The start of level n sits at (100n, 0, 50(n−1)), turned about the y axis by 0.3(n−1)
            // radians. Level 5 (i = 4) gets (500, 0, 200) and (0, sin 0.6, 0, cos 0.6) ≈ (0, 0.56,
            // 0, 0.83).
            start.position = new Vector3(100 * (i + 1), 0, 50 * i);
            start.rotation = new Quaternion(0, MathF.Sin(0.15f * i), 0, MathF.Cos(0.15f * i));
            player.LevelStartPosition[i] = start.gameObject;
            // The engine fills the fields Level1Image to Level10Image by name.
            typeof(PlayerController).GetField("Level" + (i + 1) + "Image").SetValue(player, Make("Level" + (i + 1) + "Image", canvas, false));
        }

        // playUI sits on MainCanvas and receives the handlers of both result panels, which start
        // hidden.
        playUI ui = player.MainCanvas.AddComponent<playUI>();
        player.LevelCompletePanel = Make("LevelCompletePanel", canvas, false);
        Transform complete = player.LevelCompletePanel.transform;
        player.StarTextbonus = MakeText("StarTextbonus", complete, "");
        player.LevelCompBonustext = MakeText("LevelCompBonustext", complete, "");
        player.TimeBonusText = MakeText("TimeBonusText", complete, "");
        player.TotalText = MakeText("TotalText", complete, "");
        // OnHome exists in both panels. Find returns the first active one, so the command reaches
        // whichever panel is shown, and LevelCompletePanel's button if both are shown.
        Buttons(complete, ui, "OnNextLevel", "OnHome");
        player.LevelFailedPanel = Make("LevelFailedPanel", canvas, false);
        Buttons(player.LevelFailedPanel.transform, ui, "OnHome");
    }

    static GameObject Make(string name, Transform parent, bool active = true)
    {
        GameObject made = new GameObject(name);
        // A null parent makes a root object. The active flag set next is the object's own, so a
        // child made active stays hidden under an inactive parent.
        made.transform.SetParent(parent);
        made.SetActive(active);
        return made;
    }

    static Text MakeText(string name, Transform parent, string text, bool active = true)
    {
        Text made = Make(name, parent, active).AddComponent<Text>();
        made.text = text;
        return made;
    }

    static GameObject MakeButton(string name, Transform parent, Action click, bool active)
    {
        GameObject made = Make(name, parent, active);
        // Listeners add up: a second AddListener on the same button would run both handlers.
        made.AddComponent<Button>().onClick.AddListener(click);
        return made;
    }

    /// <summary>
    /// Buttons named after the script's public handlers that they call.
    /// </summary>
    static void Buttons(Transform parent, MonoBehaviour script, params string[] handlers)
    {
        foreach (string handler in handlers)
        {
            // CreateDelegate binds the instance method named like the button. A name the script
            // lacks, or a method whose signature does not fit Action, makes it throw while the
            // scene is being built.
            MakeButton(handler, parent, (Action)Delegate.CreateDelegate(typeof(Action), script, handler), true);
        }
    }
}
