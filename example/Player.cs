/*
 * Drives the game from typed commands and reports what results as text. Launch installs
 * Scene0.Build as the scene builder, loads scene 0 and runs one frame. Do splits each command into
 * words, then either sets input or calls a handler registered in Scene0.Buttons, and runs frames
 * so the effects are in place before the next Look. Look walks the live objects, found by type or
 * tag, and prints lines for the player, blades, cameras, the floor below, texts, images and active
 * panels, then clears the sounds it reported. FloorBelow finds floors by the "Floor_" prefix of
 * their names, so it depends on the names Scene0 gives them.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using PelsaNia;

/// <summary>
/// Plays Unity's and the player's part: launches scene 0, turns each typed command into input for
/// the frames it runs, and prints what the screen shows.
/// </summary>
public static class Player
{
    public static void Launch()
    {
        // Main's command loop stops once HasQuit is set, so it is cleared here so that a new
        // launch can read commands again.
        PlayerLoop.HasQuit = false;
        // The builder is assigned before LoadScene so it is in place when scene 0 loads; the frame
        // run afterwards lets the first Look see the built scene.
        PlayerLoop.SceneBuilder = Scene0.Build;
        SceneManager.LoadScene(0);
        PlayerLoop.RunFrame();
    }

    /// <summary>
    /// Runs one command; returns what went wrong with it, or an empty string.
    /// </summary>
    public static string Do(string command)
    {
        // Empty entries are removed, so "left   0.5" gives two words. A blank line, or one whose
        // first word starts with #, returns at once without running a frame.
        string[] words = command.Trim().Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return string.Empty;
        }
        float seconds = 0f;
        // A duration counts only when there are two or more words and the last parses as an
        // invariant-culture float. "wait 0.5" is timed; "wait" and "wait soon" are not. A number
        // after jump or escape is parsed but not used.
        bool timed = words.Length > 1 && float.TryParse(words.Last(), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
        switch (words[0])
        {
            case "wait":
                // An untimed wait breaks out of the switch and so reaches the unknown-command
                // message.
                if (!timed)
                {
                    break;
                }
                PlayerLoop.Run(seconds);
                return string.Empty;
            case "left":
            case "right":
                if (!timed)
                {
                    break;
                }
                // The axis is held for the whole run and set back to 0 afterwards, so the next
                // command starts with no horizontal input. For example, "left 2" holds -1 for two
                // seconds.
                Input.SetAxis("Horizontal", words[0] == "left" ? -1f : 1f);
                PlayerLoop.Run(seconds);
                Input.SetAxis("Horizontal", 0f);
                return string.Empty;
            case "jump":
                // jump and escape press once and run a single frame.
                Input.PressButton("Jump");
                PlayerLoop.RunFrame();
                return string.Empty;
            case "escape":
                Input.PressKey(KeyCode.Escape);
                PlayerLoop.RunFrame();
                return string.Empty;
            case "touch":
                // Needs exactly three words: left or right in the middle and a number last, as in
                // "touch right 1.5".
                if (!timed || words.Length != 3 || (words[1] != "left" && words[1] != "right"))
                {
                    break;
                }
                return Touch(words[1] == "left" ? Scene0.Gui.LeftButtonPointer : Scene0.Gui.RightButtonPointer, seconds);
            case "click":
                // NAME is a key of Scene0.Buttons, which is the handler name a button was
                // registered under, such as StartGame.
                return words.Length == 2 ? Click(words[1]) : "Usage: click NAME";
            case "close":
                // Always clicks the entry registered as "Close", which is the scoreboard's close
                // button.
                return Click("Close");
            case "toggle":
                Toggle toggle = Scene0.Gui.GooglePlayToggle;
                // If the toggle is inactive in the hierarchy, the command returns a message and
                // runs no frame.
                if (!toggle.gameObject.activeInHierarchy)
                {
                    return "The Google Play toggle is not on screen.";
                }
                toggle.isOn = !toggle.isOn;
                PlayerLoop.RunFrame();
                return string.Empty;
        }
        // Anything not handled above ends here and echoes the trimmed command; this includes a
        // timed command given without its number.
        return "Unknown command: " + command.Trim() + " (try wait S, left S, right S, jump, escape, touch left|right S, click NAME, toggle, close)";
    }

    /// <summary>
    /// Simulates a held finger. touchCount is 1 from the pointer-down event to the pointer-up
    /// event, with the loop running for the given seconds in between, and both are undone
    /// afterwards. If the button is inactive, nothing is sent.
    /// </summary>
    static string Touch(PointerListener button, float seconds)
    {
        if (!button.gameObject.activeInHierarchy)
        {
            return button.name + " is not on screen.";
        }
        Input.touchCount = 1;
        button.OnPointerDown(new PointerEventData());
        PlayerLoop.Run(seconds);
        button.OnPointerUp(new PointerEventData());
        Input.touchCount = 0;
        return string.Empty;
    }

    /// <summary>
    /// Checks three things in order: that a button is registered under the handler name, that it is
    /// active in the hierarchy, and that it is interactable. The first failed check gives the
    /// returned message. onClick is invoked directly, without pointer events, and then one frame
    /// runs.
    /// </summary>
    static string Click(string handler)
    {
        Button button;
        if (!Scene0.Buttons.TryGetValue(handler, out button))
        {
            return "No button calls " + handler + ". Buttons: " + string.Join(", ", Scene0.Buttons.Keys);
        }
        if (!button.gameObject.activeInHierarchy)
        {
            return handler + " is not on screen.";
        }
        if (!button.interactable)
        {
            return handler + " can't be pressed now.";
        }
        button.onClick.Invoke();
        PlayerLoop.RunFrame();
        return string.Empty;
    }

    /// <summary>
    /// What a person would see and hear since the last look, as text.
    /// </summary>
    public static string Look()
    {
        StringBuilder screen = new StringBuilder();
        // The first MusicMan whose AudioSource is playing names the track; if none is playing,
        // "none" is printed.
        AudioSource music = Object.FindObjectsOfType<MusicMan>().Select(m => m.GetComponent<AudioSource>()).FirstOrDefault(a => a.isPlaying);
        // "(stopped)" appears only when the time scale is exactly 0.
        screen.AppendFormat(CultureInfo.InvariantCulture, "== time {0:0.00} s{1}, volume {2}, full screen {3}, music: {4}\n", Time.time,
            Time.timeScale == 0f ? " (stopped)" : "", AudioListener.volume, Screen.fullScreen ? "on" : "off", music == null ? "none" : music.clip.name);

        // The agent is found by the "Player" tag that Scene0 gives it. Without that tag, both the
        // player line and the tower line are skipped. A flipped sprite means the player is facing
        // left.
        GameObject agent = GameObject.FindGameObjectWithTag("Player");
        if (agent)
        {
            AgentController controller = agent.GetComponent<AgentController>();
            screen.AppendFormat("Player at {0}, facing {1}{2}{3}\n", Position(agent), agent.GetComponent<SpriteRenderer>().flipX ? "left" : "right",
                controller.ForceEffect.activeSelf ? ", force effect on" : "", controller.IsDead ? ", dead" : "");
        }
        foreach (Giotin blade in Object.FindObjectsOfType<Giotin>())
        {
            AudioSource hum = blade.GetComponent<AudioSource>();
            // The hum volume is printed only while the source is both enabled and playing.
            screen.AppendFormat("Blade at {0}, alpha {1:0.00}, hum {2}\n", Position(blade.gameObject), blade.GetComponent<SpriteRenderer>().color.a,
                hum.enabled && hum.isPlaying ? hum.volume.ToString("0.00") : "off");
        }
        foreach (WeatherController weather in Object.FindObjectsOfType<WeatherController>())
        {
            // One line is printed per WeatherController, but the position shown is that of the
            // object tagged MainCamera.
            screen.AppendFormat("Camera at {0}, sky {1}, clouds at y {2:0.00}, lightning {3}\n", Position(GameObject.FindGameObjectWithTag("MainCamera")),
                weather.GetComponent<Camera>().backgroundColor, weather.Clouds.localPosition.y, weather.Lightning.activeSelf ? "on" : "off");
        }
        float floorY;
        float gapFrom;
        float gapTo;
        // The tower line appears only when a floor lies below the agent's height.
        if (agent && FloorBelow(agent.transform.position.y, out floorY, out gapFrom, out gapTo))
        {
            int obstacles = Object.FindObjectsOfType<Transform>().Count(t => t.tag == "Box" || t.GetComponent<Crystal>() != null);
            screen.AppendFormat(CultureInfo.InvariantCulture, "Tower: floor below at y {0:0.00} with its gap at x {1:0.00} .. {2:0.00}; {3} boxes and crystals shown\n",
                floorY, gapFrom, gapTo, obstacles);
        }

        // Text with alpha of 0.05 or less is left out. This hides labels faded to alpha 0, such as
        // the music-locked warning that Scene0 starts invisible.
        var texts = Object.FindObjectsOfType<Text>().Where(t => t.enabled && !string.IsNullOrEmpty(t.text) && t.color.a > 0.05f);
        // The cells of a copied row, such as the scoreboard's, show as one line.
        foreach (var row in texts.GroupBy(t => t.transform.parent.name.EndsWith("(Clone)") ? (Object)t.transform.parent : t))
        {
            // A size is added only when it isn't 14, and a color only when it isn't white.
            // Newlines are flattened, so "SCORE\n0.0" prints as "SCORE / 0.0".
            screen.AppendFormat("  {0}: {1}\n", row.Key.name, string.Join(" | ", row.Select(text =>
                Flat(text.text) + (text.fontSize == 14 ? "" : " (size " + text.fontSize + ")") + (text.color == Color.white ? "" : " [" + text.color + "]"))));
        }
        foreach (TextMesh mesh in Object.FindObjectsOfType<TextMesh>())
        {
            // Depth is the negated y, so a mesh at y -3.2 prints depth 3.2.
            screen.AppendFormat("  {0} beside the tower at depth {1:0.0}\n", mesh.text, -mesh.transform.position.y);
        }
        foreach (GUIText overlay in Object.FindObjectsOfType<GUIText>().Where(g => g.enabled))
        {
            screen.AppendFormat("  Debug at {0}: {1}\n", overlay.pixelOffset, Flat(overlay.text));
        }
        // Fill is printed only below 1, and "(disabled)" only for a Button that isn't
        // interactable.
        foreach (Image image in Object.FindObjectsOfType<Image>().Where(i => i.enabled))
        {
            Button button = image.GetComponent<Button>();
            screen.AppendFormat("  [{0}] {1}{2}{3}\n", image.name, image.sprite == null ? "" : image.sprite.name,
                image.fillAmount < 1f ? string.Format(" fill {0:0.00}", image.fillAmount) : "",
                button != null && !button.interactable ? " (disabled)" : "");
        }
        GameObject gui = Scene0.Gui.gameObject;
        // Lists direct children of the GUI object that are active and have children of their own.
        // Plain labels and buttons have no children, so only panels appear.
        screen.Append("Panels: " + string.Join(", ", gui.Children().Where(t => t.childCount > 0 && t.gameObject.activeInHierarchy).Select(t => t.name)) + "\n");
        if (AudioSource.Heard.Count > 0)
        {
            screen.Append("Heard: " + string.Join(", ", AudioSource.Heard) + "\n");
            // Clearing right after printing means a second Look, with no frame run in between,
            // prints no Heard line.
            AudioSource.Heard.Clear();
        }
        return screen.ToString();
    }

    /// <summary>
    /// The nearest floor below the height and where its gap is.
    /// </summary>
    public static bool FloorBelow(float height, out float floorY, out float gapFrom, out float gapTo)
    {
        // Candidates are BoxCollider2D objects named Floor_ whose y is strictly below the height.
        BoxCollider2D[] floors = Object.FindObjectsOfType<BoxCollider2D>().Where(c => c.name.StartsWith("Floor_") && c.transform.position.y < height).ToArray();
        // With no candidates, DefaultIfEmpty yields NaN. No y equals NaN, so the loop below does
        // nothing, floorY stays NaN and false is returned.
        float top = floors.Select(f => f.transform.position.y).DefaultIfEmpty(float.NaN).Max();
        floorY = top;
        // The gap starts as the whole span from -19 to 19 tiles (-2.432 to 2.432). A piece whose
        // left edge lies within 0.01 of the left end moves gapFrom to its right edge; any other
        // piece moves gapTo to its own left edge. For example, a 1.664-wide Floor_13 at x -1.6 has
        // left -2.432, so gapFrom becomes -0.768; a second piece at x 1.6 has left 0.768, so gapTo
        // becomes 0.768.
        gapFrom = -19 * Scene0.Tile;
        gapTo = 19 * Scene0.Tile;
        // Exact float equality picks out only the pieces at the top height.
        foreach (BoxCollider2D piece in floors.Where(f => f.transform.position.y == top))
        {
            float left = piece.transform.position.x - piece.size.x / 2f;
            if (left <= gapFrom + 0.01f)
            {
                gapFrom = left + piece.size.x;
            }
            else
            {
                gapTo = left;
            }
        }
        return floors.Length > 0;
    }

    static string Position(GameObject obj)
    {
        Vector3 p = obj.transform.position;
        // Prints two decimals in invariant culture; the agent's starting point prints as (0.00,
        // 0.22).
        return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", p.x, p.y);
    }

    static string Flat(string text)
    {
        return text.Replace("\n", " / ");
    }

    /// <summary>
    /// Yields the direct children lazily in index order; it is an extension method so that Look can
    /// write gui.Children().
    /// </summary>
    static IEnumerable<Transform> Children(this GameObject obj)
    {
        Transform root = obj.transform;
        for (int i = 0; i < root.childCount; i++)
        {
            yield return root.GetChild(i);
        }
    }
}
