/*
 * Builds scene 0 from code: GameManager, the main and weather cameras, music, GUI, agent, blade
 * and tower generator, with their fields set and linked to each other. Build is the entry point.
 * It first clears the static Buttons map and makes an inactive "Prefabs" holder, then creates the
 * GUI, agent and blade, links them into GameManager, CameraFollow and WeatherController, and
 * builds the tower last because it takes the agent's transform. Templates made through Prefab sit
 * under that inactive holder. Player finds what is built here by name, tag, layer and the Buttons
 * map, so renaming any of these changes what commands and Look can reach.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using PelsaNia;

/// <summary>
/// Builds scene 0 in code, the way the scene file holds it in Unity: objects, components, their
/// public fields, tags and names. Art and sound are blank named placeholders.
/// </summary>
public static class Scene0
{
    /// <summary>
    /// The size unit of the tower. Floor heights, floor widths (n tiles for Floor_n), the wall, the
    /// start position and Player.FloorBelow's default gap are all multiples of it.
    /// </summary>
    public const float Tile = 0.128f;
    /// <summary>
    /// The layer given to every solid; the agent's WhatIsGround mask is built from this same
    /// constant.
    /// </summary>
    public const int GroundLayer = 8;

    /// <summary>
    /// The on-screen buttons of the last build, by the name of the handler they call.
    /// </summary>
    public static readonly Dictionary<string, Button> Buttons = new Dictionary<string, Button>();

    /// <summary>
    /// Replaced on each Build; Player reads its pointer buttons and toggle from it.
    /// </summary>
    public static GuiManager Gui { get; private set; }

    /// <summary>
    /// Holds templates under an inactive parent so they stay inactive in the hierarchy. A new
    /// holder is made on each Build.
    /// </summary>
    static GameObject sPrefabs;

    public static void Build()
    {
        // Buttons is static and outlives a build, so it is cleared first; otherwise the click
        // command could still reach the previous build's buttons.
        Buttons.Clear();
        sPrefabs = new GameObject("Prefabs");
        sPrefabs.SetActive(false);

        GameObject managerObj = Make("GameManager", null, "GameManager");
        GameManager gameMan = managerObj.AddComponent<GameManager>();
        // The reminder text built in BuildGui also says 5, but it is a separate literal, so
        // changing one does not change the other.
        gameMan.MaxDiamond = 5;

        // The MainCamera tag is what Player.Look uses to print the camera's position.
        GameObject cameraObj = Make("Main Camera", null, "MainCamera", new Vector3(0f, 0f, -10f));
        cameraObj.AddComponent<Camera>();
        cameraObj.AddComponent<GUILayer>();
        CameraFollow follow = cameraObj.AddComponent<CameraFollow>();
        follow.LerpSpeed = 0.1f;
        follow.Decay = 1f;
        follow.Intensity = 0.5f;

        GameObject weatherObj = Make("Weather Camera", null);
        Camera weatherCam = weatherObj.AddComponent<Camera>();
        // A depth of -1 makes this camera render before cameras of higher depth, so its sky color
        // is drawn behind their view.
        weatherCam.depth = -1f;
        weatherCam.backgroundColor = new Color(0.45f, 0.7f, 0.95f);
        WeatherController weather = weatherObj.AddComponent<WeatherController>();
        weather.Clouds = Make("Clouds", weatherObj).transform;
        weather.CloudShiftFactor = 0.2f;
        weather.Lightning = Make("Lightning", weatherObj);
        // Lightning starts inactive; Look reports it from activeSelf.
        weather.Lightning.SetActive(false);

        GameObject musicObj = Make("MusicMan", null, "MusicMan");
        musicObj.AddComponent<AudioSource>().loop = true;
        // The music source loops, with three tracks to choose from; Look names the clip on
        // whichever MusicMan source is playing.
        musicObj.AddComponent<MusicMan>().Tracks = new[] { Clip("Track 1"), Clip("Track 2"), Clip("Track 3") };
        musicObj.AddComponent<SingletonObject>();

        // GUI, agent and blade must all exist before the assignments below, which link them to
        // each other.
        Gui = BuildGui(gameMan);
        GameObject agentObj = BuildAgent();
        GameObject giotinObj = BuildGiotin(agentObj.transform);

        gameMan.AgentTrans = agentObj.transform;
        gameMan.Agent = agentObj.GetComponent<AgentController>();
        gameMan.GuiMan = Gui;
        gameMan.Giotin = giotinObj;
        follow.Target = agentObj.transform;
        weather.AgentTrans = agentObj.transform;

        BuildTower(agentObj.transform);
    }

    static GameObject BuildAgent()
    {
        // The agent starts at y = Tile / 2 + 0.16 = 0.224. Its "Player" tag is how Player.Look
        // finds it.
        GameObject agentObj = Make("Agent", null, "Player", new Vector3(0f, Tile / 2f + 0.16f, 0f));
        agentObj.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.3f);
        agentObj.AddComponent<Rigidbody2D>();
        agentObj.AddComponent<SpriteRenderer>().sprite = Art("Runner");
        agentObj.AddComponent<Animator>();
        agentObj.AddComponent<AudioSource>();
        AgentController agent = agentObj.AddComponent<AgentController>();
        agent.MaxSpeed = 1.5f;
        agent.JumpForce = 150f;
        agent.StepTime = 0.3f;
        // GroundCheck sits 0.16 below the agent's origin. The mask 1 << 8 = 256 selects only layer
        // 8, which Solid puts on every floor and on the wall.
        agent.GroundCheck = Make("GroundCheck", agentObj, null, new Vector3(0f, -0.16f, 0f)).transform;
        agent.WhatIsGround = 1 << GroundLayer;
        agent.ForceEffect = Make("ForceEffect", agentObj);
        // ForceEffect starts inactive; Look prints "force effect on" from its activeSelf.
        agent.ForceEffect.SetActive(false);
        agent.JumpSfx = Clip("Jump");
        agent.RunSfx = Clip("Footstep");
        agent.DieSfx = Clip("Die");
        agent.StartSfx = Clip("Start");
        agent.ForceSfx = Clip("Force");
        agentObj.AddComponent<DebugObject>();
        return agentObj;
    }

    static GameObject BuildGiotin(Transform agent)
    {
        // The blade sits at y 2.5 with a 5 by 0.2 trigger collider. Both the collider and the
        // whole object start off, and Build hands the object to GameManager.
        GameObject giotinObj = Make("Giotin", null, null, new Vector3(0f, 2.5f, 0f));
        BoxCollider2D blade = giotinObj.AddComponent<BoxCollider2D>();
        blade.size = new Vector2(5f, 0.2f);
        blade.isTrigger = true;
        blade.enabled = false;
        giotinObj.AddComponent<SpriteRenderer>().sprite = Art("Blade");
        AudioSource hum = giotinObj.AddComponent<AudioSource>();
        hum.clip = Clip("Blade hum");
        hum.loop = true;
        Giotin giotin = giotinObj.AddComponent<Giotin>();
        giotin.GioSpeed = 0.6f;
        giotin.GioStartTime = 3f;
        giotin.AgentTrans = agent;
        giotinObj.SetActive(false);
        return giotinObj;
    }

    static void BuildTower(Transform agent)
    {
        TowerGen tower = Make("TowerGen", null).AddComponent<TowerGen>();
        // Floor_1 to Floor_36 are each one tile high and n tiles wide; for example, Floor_10 is
        // 1.28 wide. The Floor_ prefix is what Player.FloorBelow searches for.
        tower.FloorList = Enumerable.Range(1, 36).Select(n => Solid("Floor_" + n, n * Tile, Tile)).ToArray();
        // The wall is one tile wide and eight tiles (1.024) high.
        tower.SideWall = Solid("SideWall", Tile, 8 * Tile);
        tower.FloorBack = new[] { "Back_1", "Back_2", "Back_3" }.Select(n => Prefab(n)).ToArray();
        foreach (GameObject back in tower.FloorBack)
        {
            back.AddComponent<SpriteRenderer>().sprite = Art(back.name);
        }
        // There are three obstacle templates. Only the explosive box gets an explosion clip; the
        // plain box's is null. Look counts objects tagged "Box" plus objects carrying Crystal.
        tower.Obstacles = new[] { BoxPrefab("Box", null), BoxPrefab("ExplosiveBox", Clip("Explosion")), CrystalPrefab() };
        // x is -19 tiles = -2.432, the same left end that FloorBelow starts its gap from.
        tower.StartPos = Make("StartPos", null, null, new Vector3(-19 * Tile, 0f, 0f)).transform;
        tower.InitialTowerSize = 10;
        tower.TowerGrowSize = 10;
        tower.InitialGapSize = 10;
        tower.Agent = agent;
    }

    /// <summary>
    /// Makes a template on GroundLayer with a width by height collider and a sprite named after it.
    /// </summary>
    static GameObject Solid(string name, float width, float height)
    {
        GameObject solid = Prefab(name);
        solid.layer = GroundLayer;
        solid.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        solid.AddComponent<SpriteRenderer>().sprite = Art(name);
        return solid;
    }

    /// <summary>
    /// Both kinds of box share the "Box" tag, a 0.16 collider and the Clink clip. Their Particles
    /// child starts inactive.
    /// </summary>
    static GameObject BoxPrefab(string name, AudioClip explosion)
    {
        GameObject box = Prefab(name);
        box.tag = "Box";
        box.AddComponent<BoxCollider2D>().size = new Vector2(0.16f, 0.16f);
        box.AddComponent<Rigidbody2D>();
        box.AddComponent<SpriteRenderer>().sprite = Art(name);
        box.AddComponent<AudioSource>().playOnAwake = false;
        Box script = box.AddComponent<Box>();
        script.BoxSfx = Clip("Clink");
        script.ExplosionSfx = explosion;
        Make("Particles", box).SetActive(false);
        return box;
    }

    /// <summary>
    /// Crystals get no tag, so they are recognised only by their Crystal component.
    /// </summary>
    static GameObject CrystalPrefab()
    {
        GameObject crystal = Prefab("Crystal");
        crystal.AddComponent<BoxCollider2D>().size = new Vector2(0.12f, 0.12f);
        crystal.AddComponent<Rigidbody2D>();
        crystal.AddComponent<Animator>();
        AudioSource ping = crystal.AddComponent<AudioSource>();
        ping.clip = Clip("Crystal");
        ping.playOnAwake = false;
        crystal.AddComponent<Crystal>();
        return crystal;
    }

    /// <summary>
    /// Every ButtonFor call registers its button in Buttons under the handler name; the listeners
    /// are GuiManager methods bound here.
    /// </summary>
    static GuiManager BuildGui(GameManager gameMan)
    {
        GameObject guiObj = Make("GUI", null);
        guiObj.AddComponent<AudioSource>();
        GuiManager gui = guiObj.AddComponent<GuiManager>();
        gui.GameMan = gameMan;
        gui.ButtonSfx = Clip("Button");
        gui.FreezeSfx = Clip("Freeze");
        gui.FreezeTimerSfx = Clip("Tick");
        gui.PlaySprite = Art("Play");
        gui.PauseSprite = Art("Pause");
        gui.AudioOnSprite = Art("Audio on");
        gui.AudioOffSprite = Art("Audio off");
        gui.GameJoltLeaderboard = Art("Game Jolt leaderboard");
        gui.GameJoltAchievement = Art("Game Jolt trophies");
        gui.GameJoltSignIn = Art("Game Jolt sign in");

        gui.HiScoreText = Label("HighScore", guiObj, "");
        gui.ScoreText = Label("Score", guiObj, "SCORE\n0.0");
        // The score label starts inactive. The high-score label starts empty, so Look skips it.
        gui.ScoreText.gameObject.SetActive(false);
        // The play button starts showing the pause sprite.
        gui.PlayButton = ButtonFor("OnPlayPressed", guiObj, gui.OnPlayPressed, gui.PauseSprite);
        gui.MuteButton = ButtonFor("OnMutePressed", guiObj, gui.OnMutePressed, gui.AudioOnSprite);
        ButtonFor("ChangeMusic", guiObj, gui.ChangeMusic, Art("Music"));
        ButtonFor("ToggleFullScreen", guiObj, gui.ToggleFullScreen, Art("Full screen"));
        gui.CreditsObject = Panel("Credits", guiObj, false);
        Label("CreditsText", gui.CreditsObject, "A game by MelteDex and PelsaNia");

        // Of the panels made in BuildGui, only TitleMenu starts active.
        gui.TitleMenuButtons = Panel("TitleMenu", guiObj, true);
        ButtonFor("StartGame", gui.TitleMenuButtons, gui.StartGame, Art("Start"));
        gui.LeaderboardImage = ButtonFor("ShowHiscore", gui.TitleMenuButtons, gui.ShowHiscore, Art("Leaderboard")).image;
        gui.AchievementImage = ButtonFor("ShowAchievements", gui.TitleMenuButtons, gui.ShowAchievements, Art("Achievements")).image;
        gui.SignInImage = ButtonFor("SignIn", gui.TitleMenuButtons, gui.SignIn, Art("Google Play")).image;

        gui.SpikeWarning = Panel("SpikeWarning", guiObj, false);
        gui.GiotinDistanceText = Label("BladeDistance", gui.SpikeWarning, "");

        gui.MobileButtons = Panel("MobileButtons", guiObj, false);
        // These two pointers are what Player's touch command presses; JumpDown is an ordinary
        // button.
        gui.LeftButtonPointer = Pointer("LeftButton", gui.MobileButtons);
        gui.RightButtonPointer = Pointer("RightButton", gui.MobileButtons);
        ButtonFor("JumpDown", gui.MobileButtons, gui.JumpDown, Art("Jump"));

        gui.QuitGameWindow = Panel("QuitWindow", guiObj, false);
        Label("QuitQuestion", gui.QuitGameWindow, "Quit the game?");
        ButtonFor("ContinueGame", gui.QuitGameWindow, gui.ContinueGame, Art("No"));
        ButtonFor("QuitGame", gui.QuitGameWindow, gui.QuitGame, Art("Yes"));

        gui.InGame = Panel("InGame", guiObj, false);
        gui.DiamondBar = Picture("CrystalBar", gui.InGame, Art("Crystal bar"));
        // The bar's color tween runs from white to light blue at speed 4 and starts disabled.
        gui.BarAnim = gui.DiamondBar.gameObject.AddComponent<GuiColorTween>();
        gui.BarAnim.GuiObj = gui.DiamondBar;
        gui.BarAnim.StartColor = Color.white;
        gui.BarAnim.EndColor = new Color(0.3f, 0.8f, 1f);
        gui.BarAnim.Speed = 4f;
        gui.BarAnim.enabled = false;
        gui.FreezeTimeText = Label("FreezeTime", gui.InGame, "");
        // The Text component is disabled, so Look skips this label whatever text it holds.
        gui.FreezeTimeText.enabled = false;
        gui.ForceButton = ButtonFor("UseForce", gui.InGame, gui.UseForce, Art("Force"));
        gui.ForceImage = gui.ForceButton.image;

        GameObject restart = Panel("TapToRestart", guiObj, false);
        gui.TapToRestartButton = restart;
        Label("TapText", restart, "TAP TO RESTART");
        // The restart panel is itself the button, so it is registered by hand under RestartButton
        // rather than through ButtonFor; its object name is TapToRestart.
        Buttons["RestartButton"] = Listen(restart.AddComponent<Button>(), gui.RestartButton);
        ScaleTween pulse = restart.AddComponent<ScaleTween>();
        pulse.Min = 0.9f;
        pulse.Max = 1.1f;
        pulse.StartValue = 1f;
        pulse.Speed = 0.5f;

        gui.GooglePlayPanel = Panel("GooglePlayPanel", guiObj, false);
        gui.GooglePlayToggle = Make("GooglePlayToggle", gui.GooglePlayPanel, null, default(Vector3), true).AddComponent<Toggle>();
        // ToggleGooglePlay receives the new bool each time the value changes.
        gui.GooglePlayToggle.onValueChanged.AddListener(gui.ToggleGooglePlay);
        ButtonFor("CloseGooglePlayPanel", gui.GooglePlayPanel, gui.CloseGooglePlayPanel, Art("Close"));

        GameObject board = Panel("Scoreboard", guiObj, false);
        gui.ScoreWindow = board.AddComponent<ScoreboardWindow>();
        gui.ScoreWindow.Content = Make("Content", board, null, default(Vector3), true).transform;
        // The row template is kept under the inactive holder, with Rank, Name and Score cells.
        // Look prints the cells of any copy whose parent name ends in (Clone) as one line.
        gui.ScoreWindow.ScoreRow = Make("ScoreRow", sPrefabs, null, default(Vector3), true);
        foreach (string cell in new[] { "Rank", "Name", "Score" })
        {
            Label(cell, gui.ScoreWindow.ScoreRow, "");
        }
        // Registered as "Close", which Player's close command clicks. Another button registered
        // under the same handler name would replace this entry.
        ButtonFor("Close", board, gui.ScoreWindow.Close, Art("Close"));

        gui.SignInGoogleplayReminer = Panel("SignInReminder", guiObj, false);
        GuiPosTween nudge = gui.SignInGoogleplayReminer.AddComponent<GuiPosTween>();
        nudge.GuiObj = Label("ReminderText", gui.SignInGoogleplayReminer, "Sign in to Google Play to see the best runners");
        nudge.EndPos = new Vector3(0f, 10f, 0f);
        nudge.Speed = 1f;

        gui.PlayNextTrackWarning = Label("MusicLocked", guiObj, "Reach 150 to unlock the music").gameObject.AddComponent<GuiAlphaTween>();
        gui.PlayNextTrackWarning.GuiObj = gui.PlayNextTrackWarning.GetComponent<Text>();
        // Alpha 0 keeps this label out of Look's output. The tween is set to start from 1 and
        // decrease, without autostarting or looping.
        gui.PlayNextTrackWarning.GuiObj.color = new Color(1f, 1f, 1f, 0f);
        gui.PlayNextTrackWarning.Speed = 2f;
        gui.PlayNextTrackWarning.AutoStart = false;
        gui.PlayNextTrackWarning.Loop = false;
        gui.PlayNextTrackWarning.StartValue = 1f;
        gui.PlayNextTrackWarning.Increase = false;

        gui.DiamondReminder = Panel("CrystalReminder", guiObj, false);
        Label("CrystalReminderText", gui.DiamondReminder, "Collect 5 crystals to freeze the blade!");
        return gui;
    }

    /// <summary>
    /// rect objects get a RectTransform, and a null tag keeps the object's default tag. Parenting
    /// uses worldPositionStays false before localPosition is set, so the position is relative to
    /// the parent, or to the world for roots.
    /// </summary>
    static GameObject Make(string name, GameObject parent, string tag = null, Vector3 position = default(Vector3), bool rect = false)
    {
        GameObject obj = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        obj.tag = tag ?? obj.tag;
        obj.transform.SetParent(parent == null ? null : parent.transform, false);
        obj.transform.localPosition = position;
        return obj;
    }

    static GameObject Prefab(string name)
    {
        return Make(name, sPrefabs);
    }

    /// <summary>
    /// Panels always have a RectTransform and get the given active state as soon as they are made.
    /// </summary>
    static GameObject Panel(string name, GameObject parent, bool active)
    {
        GameObject panel = Make(name, parent, null, default(Vector3), true);
        panel.SetActive(active);
        return panel;
    }

    static Text Label(string name, GameObject parent, string text)
    {
        Text label = Make(name, parent, null, default(Vector3), true).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(string name, GameObject parent, Sprite sprite)
    {
        Image image = Make(name, parent, null, default(Vector3), true).AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    static Button ButtonFor(string handler, GameObject parent, System.Action call, Sprite sprite)
    {
        // The handler name is both the object's name and its key in Buttons; a later button with
        // the same name overwrites the earlier entry.
        Button button = Picture(handler, parent, sprite).gameObject.AddComponent<Button>();
        Buttons[handler] = Listen(button, call);
        return button;
    }

    static Button Listen(Button button, System.Action call)
    {
        button.onClick.AddListener(call);
        return button;
    }

    static PointerListener Pointer(string name, GameObject parent)
    {
        return Picture(name, parent, Art(name)).gameObject.AddComponent<PointerListener>();
    }

    static Sprite Art(string name)
    {
        // Only the name is set; that name is what Look prints for an image's sprite.
        return new Sprite { name = name };
    }

    static AudioClip Clip(string name)
    {
        // Only the name is set; Look prints the music clip's name.
        return new AudioClip { name = name };
    }
}
