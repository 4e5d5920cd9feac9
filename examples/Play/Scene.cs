// The game's scene as Unity would load it (objects, wired fields, blank art), and the user's mouse and buttons
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene on the static Engine and wires the scripts' fields; the constructor resets
/// Engine, so only the newest Scene's objects run and are found by tag.
/// </summary>
public class Scene
{
    public const float frame = 1 / 60f;
    /// <summary>
    /// The four prefabs are built with the prefab flag, so they stay out of Engine's list; only
    /// their Instantiate clones are updated, collide or get counted.
    /// </summary>
    public readonly GameObject player, cloudPrefab, obstaclePrefab, platformPrefab, rocketPrefab;
    public readonly PlayerScript playerScript;
    public readonly LevelController level;
    public readonly AudioSource audio;
    /// <summary>
    /// How many entries of audio.played status has already reported, so each status lists only the
    /// clips played since the one before.
    /// </summary>
    int heard;

    public Scene()
    {
        // Must come first: it empties the shared object list, so objects of an earlier Scene stop
        // running, and it puts the time scale back to 1.
        Engine.reset();
        var cam = new GameObject("Main Camera", "MainCamera");
        cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 0, -10);
        // Screen centre: with the camera's 1000 pixels and size 5 one pixel is 0.01 units, so
        // (500, 500) maps to world x 0, y 0.
        mouse(500, 500);

        var audioManager = new GameObject("AudioManager", "AudioManager");
        audio = audioManager.AddComponent<AudioSource>();
        audioManager.AddComponent<AudioScript>().clips = new[] { "death", "money", "button" }.Select(n => new AudioClip { name = n }).ToArray();

        player = new GameObject("Player", "Player");
        player.transform.position = new Vector3(0, 4, 0);
        // With this 0.5 by 0.5 box, a 1 by 0.5 obstacle touches the player when their centres are
        // less than 0.75 apart across and less than 0.5 apart up or down.
        player.AddComponent<Collider2D>().size = new Vector2(0.5f, 0.5f);
        playerScript = player.AddComponent<PlayerScript>();
        playerScript.speed = 5;
        playerScript.cam = cam;
        playerScript.moneyText = text("Money Text", "$0");
        playerScript.totalMoneyText = text("Total Money Text", "$0");
        playerScript.restartcanvas = new GameObject("Restart Canvas").AddComponent<Canvas>();
        playerScript.shopCanvas = new GameObject("Shop Canvas").AddComponent<Canvas>();
        playerScript.ownedItems = new List<string>();
        playerScript.hats = new[] { new GameObject("Leprechaun Hat"), new GameObject("Red Ball Hat") };
        playerScript.LeprechaunHatText = text("Leprechaun Hat Button", "Buy $100");
        playerScript.RedBallHatText = text("Red Ball Hat Button", "Buy $150");

        // Clouds get no box, so they never take part in triggers; the other three prefabs get
        // width and height boxes.
        cloudPrefab = prefab("Cloud");
        cloudPrefab.AddComponent<SpriteRenderer>();
        cloudPrefab.AddComponent<CloudScript>().clouds = new[] { new Sprite { name = "Cloud 1" }, new Sprite { name = "Cloud 2" } };
        obstaclePrefab = prefab("Obstacle", 1, 0.5f);
        obstaclePrefab.AddComponent<Rigidbody2D>();
        obstaclePrefab.AddComponent<AddMoneyToPlayer>();
        platformPrefab = prefab("MovingPlatform", 1, 0.3f);
        platformPrefab.AddComponent<MovingPlatformScript>().speed = 3;
        platformPrefab.AddComponent<AddMoneyToPlayer>();
        rocketPrefab = prefab("Rocket", 0.5f, 1);
        rocketPrefab.AddComponent<Rigidbody2D>();

        level = new GameObject("Level Controller", "LevelController").AddComponent<LevelController>();
        level.player = player;
        level.cloudPrefab = cloudPrefab;
        level.obstaclePrefab = obstaclePrefab;
        level.movingPlatform = platformPrefab;
        level.rocketprefab = rocketPrefab;
        // A zero-length frame: the scene's scripts get Start and one Update with deltaTime 0, so
        // the first status already shows the started scene.
        Engine.step(0); // the first frame, before any input
    }

    static Text text(string name, string value)
    {
        Text t = new GameObject(name).AddComponent<Text>();
        t.text = value;
        return t;
    }

    // A box collider of width and height, where given
    static GameObject prefab(string tag, params float[] box)
    {
        var p = new GameObject(tag, tag, true);
        // Any other number of sizes, none included, leaves the prefab without a collider.
        if (box.Length == 2) p.AddComponent<Collider2D>().size = new Vector2(box[0], box[1]);
        return p;
    }

    public void mouse(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);

    public void run(float seconds)
    {
        // The last step takes what is left: 0.025 s runs 1/60, then about 0.0083; the 0.0001 floor
        // keeps float drift from adding a tiny extra frame, and 0 or less runs none.
        for (; seconds > 0.0001f; seconds -= frame) Engine.step(System.Math.Min(frame, seconds));
    }

    // The buttons, as the scene wires them
    public void restart()
    {
        // None of these buttons runs a frame, so whatever the scripts do in Update shows only
        // after the next run.
        playerScript.buttonPressSound();
        // Kept in this order: the Sounds test reads audio.played as death, button, money right
        // after restart, with no frame run between.
        playerScript.resetGame(0);
        level.resetObjects();
    }

    public void shop()
    {
        playerScript.buttonPressSound();
        playerScript.openShop();
    }

    public void closeShop()
    {
        playerScript.buttonPressSound();
        playerScript.closeShop();
    }

    public void buy(string hat)
    {
        playerScript.buttonPressSound();
        playerScript.BuyItem(hat);
    }

    public void smooth() => playerScript.smoothToggle();

    /// <summary>
    /// Counts only active objects in Engine's list, so prefabs and hidden objects are left out.
    /// </summary>
    public static int count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;

    // Runs one typed command and tells what the screen shows then
    public string command(string line)
    {
        // Empty entries are dropped, so repeated spaces do no harm; a blank line gives no words
        // and falls to default.
        string[] w = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        // The words after the first, rejoined with single spaces: buy Red  Ball Hat gives Red Ball
        // Hat.
        string hat = string.Join(" ", w.Skip(1));
        switch (w.FirstOrDefault())
        {
            // A case whose when fails falls to default: mouse 10 has two words, so it is rejected;
            // matching is case-sensitive, so Wait 1 is rejected too.
            case "mouse" when w.Length == 3 && number(w[1], out float x) && number(w[2], out float y): mouse(x, y); break;
            // A negative wait is rejected; wait 0 is accepted but runs no frame.
            case "wait" when w.Length == 2 && number(w[1], out float s) && s >= 0: run(s); break;
            case "buy" when hat == "Leprechaun Hat" || hat == "Red Ball Hat": buy(hat); break;
            case "restart" when w.Length == 1: restart(); break;
            case "shop" when w.Length == 1: shop(); break;
            case "close" when w.Length == 1: closeShop(); break;
            case "smooth" when w.Length == 1: smooth(); break;
            default: return $"unknown or malformed command: '{line}'; try mouse X Y | wait SECONDS | restart | shop | close | buy Leprechaun Hat | buy Red Ball Hat | smooth";
        }
        return status();
    }

    /// <summary>
    /// Invariant culture, so 0.5 parses the same under any system locale; NumberStyles.Float also
    /// takes a sign and an exponent.
    /// </summary>
    static bool number(string word, out float value) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    public string status()
    {
        PlayerScript p = playerScript;
        Vector3 at = player.transform.position;
        string sounds = string.Join(", ", audio.played.Skip(heard).Select(c => c.name));
        heard = audio.played.Count;
        // Parts are joined with |, and positions go to two decimals in invariant culture, as in
        // player (4.50, 4.00).
        return string.Join(" | ",
            "money " + p.moneyText.text + (p.moneyText.gameObject.activeSelf ? "" : " (hidden)"),
            "total " + p.totalMoneyText.text,
            p.isPaused ? "paused" : "playing",
            string.Format(CultureInfo.InvariantCulture, "player ({0:0.00}, {1:0.00})", at.x, at.y),
            shown("restart", p.restartcanvas.gameObject),
            shown("shop", p.shopCanvas.gameObject),
            shown("Leprechaun Hat", p.hats[0]) + " [" + p.LeprechaunHatText.text + "]",
            shown("Red Ball Hat", p.hats[1]) + " [" + p.RedBallHatText.text + "]",
            $"clouds {count("Cloud")}, obstacles {count("Obstacle")}, rockets {count("Rocket")}, platforms {count("MovingPlatform")}",
            "sounds: " + (sounds == "" ? "-" : sounds));
    }

    static string shown(string what, GameObject o) => what + (o.activeSelf ? " shown" : " hidden");
}
