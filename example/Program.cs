// The host's part: builds each scene as Unity loads it, runs frames, and reads typed commands as the device's input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Each entry's position is its build index, so LoadScene(n) builds Scenes[n], and Boot starts
    /// at entry 0 ("Consent"). Lookups by name take the first match, so "Gameplay" always resolves
    /// to 4 and entry 5 can only be loaded by number.
    /// </summary>
    public static readonly (string, Action)[] Scenes =
    {
        ("Consent", Consent), ("01 menu", Menu), ("P-Splash", Splash), ("ModeSelection", ModeSelection),
        ("Gameplay", () => Table(false)), ("Gameplay", () => Table(false)), ("TwoPlayers", () => Table(true)),
    };

    public static void Main()
    {
        // Boot clears any earlier objects, timers and coroutines, resets time and timeScale, and
        // builds scene 0 before the first command is read. The loop then runs until input ends or
        // Application.Quit sets Engine.quit.
        Engine.Boot(Scenes);
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Run(line);
    }

    /// <summary>
    /// Each command sets up one kind of input or query and usually runs one or more frames. Any
    /// exception, such as a missing argument, a bad number or an unknown object, is printed instead
    /// of ending the loop.
    /// </summary>
    public static void Run(string command)
    {
        // Removing empty entries lets repeated spaces separate arguments, and a blank line does
        // nothing.
        var a = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return;
        // Parsing with the invariant culture makes "0.5" read the same on any locale. A missing
        // argument throws IndexOutOfRangeException, which the catch below prints.
        float F(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
        try
        {
            switch (a[0])
            {
                case "down": case "drag": case "up":
                    Input.mousePosition = new Vector3(F(1), F(2));
                    // Across these three lines "down" sets down and held, "drag" sets held only,
                    // and "up" sets up only. Frame clears all three flags at its end, so each
                    // command is input for exactly one frame.
                    Input.mouseDown = a[0] == "down";
                    Input.mouseHeld = a[0] != "up";
                    Input.mouseUp = a[0] == "up";
                    Engine.Frame();
                    break;
                case "touch":
                    // The phase is parsed ignoring case, so "touch began 540 600" gives one Began
                    // touch for one frame.
                    Input.touches = new[] { new Touch { phase = Enum.Parse<TouchPhase>(a[1], true), position = new Vector2(F(2), F(3)) } };
                    Engine.Frame();
                    break;
                case "key":
                    // A key press takes two frames: GetKeyDown is true in the first and GetKeyUp
                    // in the second, because Frame clears both fields.
                    var key = Enum.Parse<KeyCode>(a[1], true);
                    Input.keyDown = key;
                    Engine.Frame();
                    Input.keyUp = key;
                    Engine.Frame();
                    break;
                case "click":
                    // Find throws for an unknown or inactive name. The Button check uses Object's
                    // bool conversion, so a missing Button or one that is not interactable is
                    // skipped, but the frame still runs.
                    var button = Find(a[1]).GetComponent<Button>();
                    if (button && button.interactable) button.onClick.Invoke();
                    Engine.Frame();
                    break;
                case "hit":
                    GameObject x = Find(a[1]), y = Find(a[2]);
                    Rigidbody2D rx = x.GetComponent<Rigidbody2D>(), ry = y.GetComponent<Rigidbody2D>();
                    // Copying x's velocity onto y before the messages lets y's handlers see the
                    // motion of the striking object. Each side then gets a Collision2D naming the
                    // other.
                    if (rx && ry) ry.velocity = rx.velocity;
                    x.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = y });
                    y.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = x });
                    Engine.Frame();
                    break;
                case "enter":
                    GameObject p = Find(a[1]), q = Find(a[2]);
                    // Each trigger message carries the other object's Collider2D, which is null if
                    // that object has none.
                    p.SendMessage("OnTriggerEnter2D", q.GetComponent<Collider2D>());
                    q.SendMessage("OnTriggerEnter2D", p.GetComponent<Collider2D>());
                    Engine.Frame();
                    break;
                case "wait":
                    // Seconds become frames at 0.02 each, so "wait 1" runs 50 frames. timeScale
                    // changes each frame's deltaTime but not this count. The loop stops early if
                    // the app quits.
                    for (int i = (int)Math.Round(F(1) / Engine.FrameTime); i > 0 && !Engine.quit; i--) Engine.Frame();
                    break;
                case "load":
                    // A number is used as the index. Otherwise TryParse fails and the name lookup
                    // replaces n, so "load Gameplay" gives 4 and an unknown name gives -1.
                    int n = int.TryParse(a[1], out n) ? n : Array.FindIndex(Scenes, s => s.Item1 == a[1]);
                    if (n < 0 || n >= Scenes.Length) throw new ArgumentException("unknown scene: " + a[1]);
                    // LoadScene only requests the scene. The following Frame builds it at its end,
                    // after that frame's updates.
                    SceneManager.LoadScene(n);
                    Engine.Frame();
                    break;
                case "show":
                    // Camera.main is null when no active camera exists, and the aspect is then
                    // printed empty.
                    Console.WriteLine($"scene {Application.loadedLevel} \"{Scenes[Application.loadedLevel].Item1}\", timeScale {Time.timeScale}, aspect {Camera.main?.aspect}");
                    // The roots are snapshotted with ToList so that printing cannot change the
                    // collection being walked. Tree then recurses through each root's children.
                    foreach (var g in Engine.objects.Where(g => g.transform.parent == null).ToList()) Tree(g, "  ");
                    Console.WriteLine("PlayerPrefs: " + string.Join(", ", PlayerPrefs.All.Select(e => e.Key + "=" + e.Value)));
                    break;
                default:
                    Console.WriteLine("unknown command: " + a[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
    }

    /// <summary>
    /// GameObject.Find only searches active objects still in Engine.objects, so inactive objects
    /// and prefabs also count as unknown here.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("unknown object: " + name);

    static void Tree(GameObject g, string indent)
    {
        // An inactive object hides its whole subtree, even if the children are active themselves.
        if (!g.activeSelf) return;
        // Joining components prints each one's ToString, which for the stubs includes state such
        // as velocity, playing or (off).
        Console.WriteLine(indent + g.name + ": " + string.Join(", ", g.GetComponents<Component>()));
        for (int i = 0; i < g.transform.childCount; i++) Tree(g.transform.GetChild(i).gameObject, indent + "  ");
    }

    /// <summary>
    /// The parent check uses Object's bool conversion, so a null parent leaves the object at the
    /// root. SetActive comes last so its refresh sees the final parent and tag.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged", bool active = true)
    {
        var g = new GameObject(name) { tag = tag };
        if (parent) g.transform.SetParent(parent.transform);
        g.SetActive(active);
        return g;
    }

    static Button Button(GameObject g, Action onClick)
    {
        var b = g.AddComponent<Button>();
        b.onClick.AddListener(onClick);
        return b;
    }

    static void MainCamera() => Obj("Main Camera").AddComponent<Camera>();

    /// <summary>
    /// Toggle, Tick and Accept sit under the inactive ConsentPanel, so Find cannot reach them until
    /// the panel is shown. Accept also starts not interactable, so clicking it does nothing until
    /// something sets interactable.
    /// </summary>
    public static void Consent()
    {
        MainCamera();
        var panel = Obj("ConsentPanel", active: false);
        var consent = Obj("Consent").AddComponent<PotraitKroScreneko>();
        consent.isConsent = true;
        consent.consentObj = panel;
        consent.consentNext = Obj("Next", active: false);
        var toggle = Obj("Toggle", panel).AddComponent<toggleOnOff>();
        toggle.myToggle = Obj("Tick", panel, active: false);
        toggle.accepted = Button(Obj("Accept", panel), consent.Accept);
        toggle.accepted.interactable = false;
        Button(toggle.gameObject, toggle.ToggleClicked);
    }

    public static void Menu()
    {
        MainCamera();
        var menu = Obj("Menu");
        var escape = menu.AddComponent<EscapeScript>();
        escape.isMainMenu = escape.showExitDb = true;
        escape.rateUsDialog = Obj("RateUs", active: false);
        escape.quitdialog = Obj("QuitDialog", active: false);
        menu.AddComponent<MainMenuChartBoost>();
        // Each store item's inappNumber is its index 0 to 3. Only the first two carry coins:
        // Coins10000 gets 10000, Coins50000 gets 50000, and Pro and Premium get 0.
        string[] store = { "Coins10000", "Coins50000", "Pro", "Premium" };
        for (int i = 0; i < store.Length; i++)
        {
            var item = Obj(store[i]).AddComponent<InAppPurchased>();
            item.inappNumber = i;
            item.coins = i == 0 ? 10000 : i == 1 ? 50000 : 0;
            Button(item.gameObject, item.Clicked);
        }
    }

    public static void Splash()
    {
        MainCamera();
        var splash = Obj("Splash");
        var n = splash.AddComponent<next>();
        n.splashTimer = 2;
        // The name must match a Scenes entry, and "01 menu" is index 1.
        n.mainMenuName = "01 menu";
        splash.AddComponent<SpriteRenderer>();
        Obj("OpenIAB").AddComponent<InAppBtn>();
        // The AdMob and CrossPromotion stubs call DontDestroyOnLoad in Awake. Awake runs in the
        // refresh after the build, so these two objects survive later scene loads.
        Obj("AdMob").AddComponent<GoogleMobileAdsDemoScript>();
        Obj("CrossPromotion").AddComponent<CrossPromotion>();
    }

    public static void ModeSelection()
    {
        MainCamera();
        Obj("Quit").AddComponent<QuitAPP>();
    }

    public static void Table(bool twoPlayers)
    {
        MainCamera();
        // A prefab is removed from Engine.objects right after creation. It therefore gets no Awake
        // or Update and is invisible to Find, but it can still be cloned with Instantiate.
        GameObject Prefab(string name, string tag = "Untagged")
        {
            var g = Obj(name, tag: tag);
            Engine.Prefab(g);
            return g;
        }
        GameObject Striker(string name)
        {
            var g = Prefab(name, "Striker");
            var s = g.AddComponent<StrikerController>();
            s.thrust = 2;
            s.rb = g.AddComponent<Rigidbody2D>();
            g.AddComponent<Collider2D>();
            return g;
        }
        GameObject spark = Prefab("Spark"), hitSound = Prefab("HitSound"), dropSound = Prefab("DropSound");

        var line = Obj("Line").AddComponent<DrawLine>();
        line.gameObject.AddComponent<AudioSource>();
        line.material = new Material();
        line.striker = Striker("Striker");
        line.isMultiplayer = twoPlayers;
        // In one-player games allStrikers is empty. InstantiatePens.UpdateTurn wraps turnUpdater
        // at allStrikers.Length, so every turn update resets it to 0.
        line.allStrikers = twoPlayers ? new[] { Striker("Striker1"), Striker("Striker2") } : new GameObject[0];

        var pens = Obj("Pens");
        pens.AddComponent<InstantiatePens>();
        string[] names = twoPlayers ? new[] { "Player1", "Player2" } : new[] { "Player", "Computer" };
        for (int i = 0; i < 2; i++)
        {
            var pen = Obj(names[i], pens, "Pen");
            // The pens sit at (540, 600) and (540, 1400). Their 100x100 colliders cover points
            // within 50 units of those centres.
            pen.transform.position = new Vector3(540, 600 + 800 * i);
            var spk = pen.AddComponent<SparkOnCollide>();
            spk.spark = spark;
            spk.hitPen = hitSound;
            pen.AddComponent<PenStopper>();
            pen.AddComponent<Rigidbody2D>();
            pen.AddComponent<Collider2D>().size = new Vector2(100, 100);
            pen.AddComponent<Animator>().enabled = false;
            // Only the second pen of a one-player table gets AiManager.
            if (i == 1 && !twoPlayers) pen.AddComponent<AiManager>();
            // Each edge child is tagged by pen: the first pen's edge gets "penColider" and the
            // second's gets "Finish".
            var edge = Obj(names[i] + "Edge", pen, i == 0 ? "penColider" : "Finish");
            edge.AddComponent<Collider2D>();
            edge.AddComponent<GameOver>().dropSound = dropSound;
            Obj(names[i] + "Mark", pen);
        }

        var panels = Obj("GameOverPanelParent");
        Obj("WinPanel", panels, active: false);
        var lose = Obj("LosePanel", panels, active: false);
        lose.AddComponent<GameLoopEndChartBoost>();
        var board = Obj("Board", lose);
        foreach (var t in new[] { "Title", "Coins", "Wins" }) Obj(t, board).AddComponent<Text>();

        var ui = Obj("Ui").AddComponent<GamePlayUiController>();
        ui.pausePanel = Obj("PausePanel", ui.gameObject, active: false);
        ui.addonsPanel = Obj("AddonsPanel", ui.gameObject, active: false);
        // Named sprites and clips let "show" print which sprite an Image holds, because
        // Image.ToString prints the sprite's name.
        ui.PlaySprite = new Sprite { name = "Play" };
        ui.PauseSprite = new Sprite { name = "Pause" };
        ui.tapBtnSound = new AudioClip { name = "Tap" };
        Obj("MusicObj").AddComponent<AudioSource>();
        var sound = Obj("SoundButton", ui.gameObject);
        sound.AddComponent<Image>();
        Button(sound, ui.MusicController);
        Button(Obj("PauseButton", ui.gameObject), ui.PauseGame);
        Button(Obj("ResumeButton", ui.pausePanel), ui.ResumeGame);
        Button(Obj("RestartButton", ui.gameObject), ui.RestartGame);
        Button(Obj("HomeButton", ui.gameObject), ui.BackGame);

        // The table's box is centred at (540, 960) with size 1080x1920, so it covers the whole
        // 1080x1920 screen and every on-screen point overlaps it.
        var table = Obj("Table", tag: "table").AddComponent<Collider2D>();
        table.transform.position = new Vector3(540, 960);
        table.size = new Vector2(1080, 1920);
    }
}
