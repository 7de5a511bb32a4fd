// The host example: does Unity's part for the game. It loads scene 0, runs 60 frames a second of
// game time and reads the player's commands from standard input, one a line (see Host.Execute).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
    public const float FRAME = 1f / 60;

    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null && Execute(line))
        {
        }
    }

    /// <summary>
    /// Registers the assets and scenes, and loads scene 0 in a first frame.
    /// </summary>
    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Step(FRAME);
    }

    /// <summary>
    /// Runs one command: wait SECONDS, press KEY, release KEY, tilt X, click Type.Method [arg],
    /// network on|off, user NAME, show, quit. Returns false on quit.
    /// </summary>
    public static bool Execute(string _line)
    {
        string[] words = _line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
        switch (words.Length == 0 ? string.Empty : words[0])
        {
            case "":
                break;
            case "wait":
                // Work off the main thread, such as the cloud sync's answer, gets a moment of real
                // time to land before the frames, as it would while the game time passes on a phone.
                Thread.Sleep(50);
                for (int frames = (int)Math.Round(float.Parse(argument, CultureInfo.InvariantCulture) / FRAME); frames > 0; frames--)
                {
                    Engine.Step(FRAME);
                }
                break;
            case "press":
                Engine.Press(Enum.Parse<KeyCode>(argument));
                break;
            case "release":
                Engine.Release(Enum.Parse<KeyCode>(argument));
                break;
            case "tilt":
                Input.acceleration = new Vector3(float.Parse(argument, CultureInfo.InvariantCulture), 0, 0);
                break;
            case "click":
                Click(argument);
                break;
            case "network":
                Application.internetReachability = argument == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "user":
                Social.localUser.userName = argument;
                break;
            case "show":
                Console.Write(Show());
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command: " + _line);
                break;
        }
        return true;
    }

    /// <summary>
    /// Calls a public method of the scene's component, as a wired button does: "Type.Method [arg]".
    /// </summary>
    static void Click(string _target)
    {
        string[] parts = _target.Split(' ', 2);
        string[] names = parts[0].Split('.');
        Type type = typeof(GameController).Assembly.GetType(names[0]);
        MethodInfo method = type?.GetMethod(names[1], BindingFlags.Public | BindingFlags.Instance);
        UnityEngine.Object target = type == null ? null : UnityEngine.Object.FindObjectOfType(type);
        if (method == null || target == null)
        {
            Console.WriteLine("nothing to click: " + _target);
            return;
        }
        object[] args = method.GetParameters().Select(p => Convert.ChangeType(parts[1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        method.Invoke(target, args);
    }

    /// <summary>
    /// What the screen shows.
    /// </summary>
    public static string Show()
    {
        GameController game = GameController.Self;
        if (game == null)
        {
            IntroScript intro = UnityEngine.Object.FindObjectOfType<IntroScript>();
            return intro == null ? "scene: none\n" : string.Format("scene: intro  loading text: \"{0}\"  loading alpha: {1:0.00}\n", intro.loadingText.text, intro.loading.color.a);
        }
        UIController ui = UIController.Self;
        PlayerController player = UnityEngine.Object.FindObjectOfType<PlayerController>();
        string panels = string.Join(" ", new[] { ui.menuUI, ui.shopUI, ui.gameUI, ui.pauseUI, ui.settingsPanel, ui.continueButton, game.touchPanelUI, ui.coverImage }
            .Where(p => p.activeInHierarchy).Select(p => p.name));
        return string.Format(CultureInfo.InvariantCulture,
            "state: {0}  play: {1}  speed: {2:0.00}\nlife: {3}  coins: {4}  distance: {5}\nmenu coins: {6}  best distance: {7}\npanels: {8}\nship x: {9:0.00}  kraken z: {10:0.00}  camera: {11}\n",
            game.state, game.playState, game.gameSpeed, ui.lifeCounter.text, ui.CoinCounter.text, ui.DistanceCounter.text,
            ui.coinTextMenu.text, ui.distanceTextMenu.text, panels, player.transform.position.x, player.kraken.transform.position.z, Camera.main.transform.position)
            + ShowStoryShopSound(ui);
    }

    /// <summary>
    /// The story's button and images, the shop's coins and buy buttons, and what the speakers play.
    /// </summary>
    static string ShowStoryShopSound(UIController _ui)
    {
        StoryAnimation story = UnityEngine.Object.FindObjectOfType<StoryAnimation>();
        SoundController sound = SoundController.Self;
        string images = string.Join(" ", story.images.Select(i => i.color.a.ToString("0.00", CultureInfo.InvariantCulture)));
        string buttons = string.Join(" ", AssetsCantroller.Self.buyMeButtons.Select((b, i) => b.activeSelf ? (i + 1).ToString() : null).Where(n => n != null));
        string oneShots = string.Join(" ", Engine.Objects().Where(o => o.GetComponent<Audio>() != null).Select(o => o.name));
        return string.Format("story: button {0}  images alpha: {1}\nshop coins: {2}  buy buttons up: {3}\n" +
            "sound: music {4}  sea {5}  one-shots: {6}  buttons: sound {7}  music {8}\n",
            story.stroryButton.activeSelf ? "shown" : "hidden", images, _ui.coinTextShop.text, buttons,
            sound.musicGame.isPlaying ? "playing" : "paused", sound.musicSea.isPlaying ? "playing" : "paused", oneShots,
            _ui.soundImage.color.Equals(Color.black) ? "black" : "white", _ui.musicImage.color.Equals(Color.black) ? "black" : "white");
    }
}
