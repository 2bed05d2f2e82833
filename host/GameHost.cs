// The host's side of a session: sets the engine up like a device start, then runs one typed command at a time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Holds no session state besides the two constants; the session lives in EngineHost, Input, Time
/// and PlayerPrefs. Setup therefore has to run before any Run, and each Run returns only after its
/// command's frames have been simulated.
/// </summary>
public static class GameHost
{
    /// <summary>
    /// Printed after an unknown word; it lists the same words that Do handles itself or passes on
    /// to Act.
    /// </summary>
    public const string Commands = "scene NAME | frames N | wait SECONDS | click PATH | type PATH TEXT | slide PATH VALUE | "
        + "toggle PATH on|off | hold PATH on|off | touch x y [x2 y2]|off | tilt X | move PATH x y z [yaw] | velocity PATH x y z | show PATH | signin NAME | pause | quit";
    /// <summary>
    /// Every number parsed from a command or printed back uses this culture, so commands and
    /// replies use a dot as decimal mark whatever culture Setup installs.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static void Setup(string prefsFile, int seed)
    {
        // Reset comes before the prefs, seed and scene registrations, so all of them go into the
        // freshly reset engine.
        EngineHost.Reset();
        // Sets both the thread default and the current culture, so game code that parses or
        // formats with the current culture sees a comma as decimal mark, while the host's own
        // parsing goes through Inv.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        PlayerPrefs.Load(prefsFile);
        // With the same seed, UnityEngine.Random gives the same sequence from one session to the
        // next.
        UnityEngine.Random.InitState(seed);
        Prefabs.Register();
        EngineHost.RegisterScene("Welcome", WelcomeScene.Build);
        // The scene command passes its argument to LoadScene, so "scene Game" runs
        // GameScene.Build, which builds GameWorld and then GameUi.
        EngineHost.RegisterScene("Game", GameScene.Build);
    }

    // Runs one command; returns what it prints, then the exceptions the engine caught meanwhile.
    public static string Run(string line)
    {
        // A split count of two keeps the whole remainder as one argument, spaces included. For
        // example, "type Panel/Name Bob Ray" gives "type" and "Panel/Name Bob Ray". An empty line
        // gives no words and gets the unknown-command reply.
        string[] w = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        var o = new StringBuilder();
        // An exception from the command itself joins the engine's caught errors and is printed the
        // same way; that command then prints no result line.
        try { o.AppendLine(Do(w.Length > 0 ? w[0] : "", w.Length > 1 ? w[1].Trim() : "")); }
        catch (Exception e) { EngineHost.Errors.Add(e); }
        foreach (var e in EngineHost.Errors)
        {
            string[] at = (e.StackTrace ?? "").Split('\n').Select(f => f.Trim()).ToArray();
            // Prints the first stack line outside UnityEngine and System, or the first line if all
            // are library frames. A null trace becomes one empty string, so at[0] always exists.
            o.AppendLine("error: " + e.GetType().Name + ": " + e.Message + " " + (at.FirstOrDefault(f => !f.StartsWith("at UnityEngine.") && !f.StartsWith("at System.")) ?? at[0]));
        }
        // Cleared so the next Run reports only errors raised during its own command.
        EngineHost.Errors.Clear();
        return o.ToString();
    }

    static string Do(string cmd, string rest)
    {
        switch (cmd)
        {
            case "scene":
                EngineHost.LoadScene(rest);
                // One frame runs so the loaded scene's objects have their first update before the
                // unpause message reaches them.
                EngineHost.Frame();
                EngineHost.SendPause(false);
                return "scene " + rest + " loaded";
            case "frames":
            case "wait":
                // Both words parse a float, so "frames 2.9" is accepted and Frames gets (int)n,
                // here 2. A missing or non-numeric argument prints the usage for the word typed.
                if (!float.TryParse(rest, NumberStyles.Float, Inv, out float n)) return "usage: " + cmd + (cmd == "wait" ? " SECONDS" : " N");
                if (cmd == "wait") EngineHost.Wait(n); else EngineHost.Frames((int)n);
                return string.Format(Inv, "frame {0}, game time {1:0.00} s", Time.frameCount, Time.time);
            case "signin":
                Social.SignInLocalUser(rest);
                return "account \"" + rest + "\" offered; the game signs in when it next asks";
            case "pause":
                // Pause and resume are sent back to back with no frame between them.
                EngineHost.SendPause(true);
                EngineHost.SendPause(false);
                return "paused and resumed";
            case "quit":
                EngineHost.SendQuit();
                return "quit";
            case "tilt":
                if (!float.TryParse(rest, NumberStyles.Float, Inv, out float x)) return "usage: tilt X";
                // Only x is set; y and z of the acceleration are zero.
                Input.acceleration = new Vector3(x, 0, 0);
                return "device tilted, acceleration x " + rest;
            case "touch":
                if (rest == "off") { Input.ClearTouches(); return "finger lifted"; }
                // Non-numbers become NaN and fail the check below. Empty words are kept, so a
                // double space also gives the usage reply. "touch 100 200" makes one finger;
                // "touch 100 200 300 400" makes two.
                float[] p = rest.Split(' ').Select(s => float.TryParse(s, NumberStyles.Float, Inv, out float f) ? f : float.NaN).ToArray();
                if (p.Length != 2 && p.Length != 4 || p.Any(float.IsNaN)) return "usage: touch x y [x2 y2]|off";
                // A finger already down moves (delta for this frame only, then it rests); a new one begins.
                var fingers = new Touch[p.Length / 2];
                for (int i = 0; i < fingers.Length; i++)
                {
                    var at = new Vector2(p[2 * i], p[2 * i + 1]);
                    // Finger i counts as down when at least i+1 touches exist. Its delta is the
                    // new position minus the old one: from (100,200) to (130,200) gives (30,0).
                    bool down = i < Input.touchCount;
                    fingers[i] = new Touch { position = at, deltaPosition = down ? at - Input.GetTouch(i).position : Vector2.zero, phase = down ? TouchPhase.Moved : TouchPhase.Began };
                }
                Input.SimulateTouch(fingers);
                EngineHost.Frame();
                // After the one frame, the same positions are set again as Stationary with zero
                // delta, so later frames see resting fingers instead of a repeated move.
                Input.SimulateTouch(fingers.Select(f => new Touch { position = f.position, phase = TouchPhase.Stationary }).ToArray());
                return (fingers.Length == 1 ? "finger" : "fingers") + " on the screen at " + rest;
            case "click": case "type": case "slide": case "toggle": case "hold": case "move": case "velocity": case "show":
                return Act(cmd, rest);
        }
        return "unknown command; commands: " + Commands;
    }

    // Input a player gives inside a frame: the command acts, then that frame runs (deferred destroys, scene loads).
    static string Act(string cmd, string rest)
    {
        GameObject go = Target(rest, out string path, out string[] a);
        if (go == null) return path + ": not found";
        if (cmd == "show") return path + ": " + Show(go);
        // move and velocity place objects directly, so they skip the shown and interactable checks
        // that the other actions must pass.
        bool touch = cmd != "move" && cmd != "velocity";
        if (touch && !go.activeInHierarchy) return path + ": not shown, so it cannot be touched";
        // Without a Selectable this is null, and null == false is false, so such objects are not
        // refused.
        if (touch && go.GetComponent<Selectable>()?.interactable == false) return path + ": not interactable";
        // Parsed once for every action; non-numbers become NaN, and each case that needs numbers
        // rejects them.
        float[] v = a.Select(s => float.TryParse(s, NumberStyles.Float, Inv, out float f) ? f : float.NaN).ToArray();
        switch (cmd)
        {
            case "click":
                var button = go.GetComponent<Button>();
                if (button == null) return path + ": no button";
                button.onClick.Invoke();
                break;
            case "type":
                var field = go.GetComponent<InputField>();
                if (field == null) return path + ": no input field";
                // Target splits on runs of spaces, so the text is rebuilt with single spaces; no
                // words after the path sets an empty text.
                field.text = string.Join(" ", a);
                // onEndEdit is raised by hand with the final text, as if the player had finished
                // editing.
                field.onEndEdit.Invoke(field.text);
                break;
            case "slide":
                var slider = go.GetComponent<Slider>();
                if (slider == null || v.Length != 1 || float.IsNaN(v[0])) return "usage: slide PATH VALUE (PATH: a slider)";
                slider.value = v[0];
                break;
            case "toggle":
                var toggle = go.GetComponent<Toggle>();
                if (toggle == null || a.Length != 1 || a[0] != "on" && a[0] != "off") return "usage: toggle PATH on|off (PATH: a toggle)";
                toggle.isOn = a[0] == "on";
                break;
            case "move":
                if (v.Length < 3 || v.Length > 4 || v.Any(float.IsNaN)) return "usage: move PATH x y z [yaw]";
                go.transform.position = new Vector3(v[0], v[1], v[2]);
                if (v.Length == 4) go.transform.rotation = Quaternion.Euler(0, v[3], 0);
                break;
            case "hold":
                if (go.GetComponent<IPointerDownHandler>() == null || a.Length != 1 || a[0] != "on" && a[0] != "off") return "usage: hold PATH on|off (PATH: a button held down)";
                // Handlers get null event data. "on" uses the IPointerDownHandler that the check
                // above tests; "off" looks up IPointerUpHandler separately.
                if (a[0] == "on") go.GetComponent<IPointerDownHandler>().OnPointerDown(null); else go.GetComponent<IPointerUpHandler>().OnPointerUp(null);
                break;
            case "velocity":
                // Also searches parents, so a path to a child part of a vehicle still reaches the
                // vehicle's body.
                var body = go.GetComponentInParent<Rigidbody>();
                if (body == null) return path + ": no rigidbody";
                if (v.Length != 3 || v.Any(float.IsNaN)) return "usage: velocity PATH x y z";
                body.velocity = new Vector3(v[0], v[1], v[2]);
                break;
        }
        EngineHost.Frame();
        // Show reads the object after the frame, so the reply includes what that frame changed.
        return cmd == "click" ? "clicked " + path : path + ": " + Show(go);
    }

    // PATH may hold spaces: it is the longest run of leading words that names an object; the words after it are arguments.
    static GameObject Target(string rest, out string path, out string[] args)
    {
        string[] w = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Tries the longest prefix first. For "Panel/Name Bob 5" it looks up "Panel/Name Bob 5",
        // then "Panel/Name Bob"; if that one exists, the arguments are ["5"].
        for (int n = w.Length; n > 0; n--)
        {
            path = string.Join(" ", w.Take(n));
            GameObject go = Find(path);
            if (go != null) { args = w.Skip(n).ToArray(); return go; }
        }
        // When nothing matches, the whole rest is echoed as the path, and args stays null because
        // Act returns before using it.
        path = rest;
        args = null;
        return null;
    }

    // GameObject.Find, then a walk from the roots that also reaches inactive objects.
    static GameObject Find(string path)
    {
        GameObject found = GameObject.Find(path);
        if (found != null) return found;
        // GameObject.Find returns only active objects. The fallback trims outer slashes, splits
        // "Root/Child/Leaf" into "Root" and "Child/Leaf", and uses Transform.Find, which also
        // reaches inactive children.
        string[] p = path.Trim('/').Split('/', 2);
        // Several roots may share a name; the first whose subtree holds the rest of the path wins.
        foreach (GameObject root in EngineHost.Objects.Where(o => o.transform.parent == null && o.name == p[0]))
        {
            Transform t = p.Length == 1 ? root.transform : root.transform.Find(p[1]);
            if (t != null) return t.gameObject;
        }
        return null;
    }

    // What a player sees at an object.
    static string Show(GameObject go)
    {
        // activeSelf true with activeInHierarchy false means the object is on but an ancestor is
        // off.
        var s = new List<string> { go.activeInHierarchy ? "active" : go.activeSelf ? "hidden (a parent is inactive)" : "inactive" };
        var text = go.GetComponent<Text>();
        if (text != null) s.Add("text \"" + text.text + "\"" + (text.enabled ? "" : " (off)"));
        var image = go.GetComponent<Image>();
        if (image != null)
        {
            Color c = image.color;
            // Fill is always printed; the colour only when some component differs from opaque
            // white.
            s.Add((image.enabled ? "" : "image off, ") + string.Format(Inv, "fill {0:0.00}", image.fillAmount)
                + (c.Equals(Color.white) ? "" : string.Format(Inv, ", colour ({0:0.00}, {1:0.00}, {2:0.00}, {3:0.00})", c.r, c.g, c.b, c.a)));
        }
        var slider = go.GetComponent<Slider>();
        if (slider != null) s.Add(string.Format(Inv, "value {0:0.00}", slider.value));
        var toggle = go.GetComponent<Toggle>();
        if (toggle != null) s.Add(toggle.isOn ? "on" : "off");
        var field = go.GetComponent<InputField>();
        if (field != null) s.Add("input \"" + field.text + "\"");
        var button = go.GetComponent<Button>();
        if (button != null) s.Add(button.interactable ? "button interactable" : "button not interactable");
        var banner = go.GetComponent<BannerAd>();
        if (banner != null) s.Add(banner.bannerView != null && banner.bannerView.Shown ? "banner shown" : "banner not shown");
        Vector3 e = go.transform.eulerAngles;
        // Objects without a RectTransform get world position and yaw, plus pitch and roll when
        // non-zero; DeltaAngle turns 350 into -10. UI objects print only a non-zero z turn.
        if (go.GetComponent<RectTransform>() == null)
            s.Add(string.Format(Inv, "position ({0:0.00}, {1:0.00}, {2:0.00}), yaw {3:0.0}", go.transform.position.x, go.transform.position.y,
                go.transform.position.z, e.y) + (e.x == 0 && e.z == 0 ? "" : string.Format(Inv, ", pitch {0:0.0}, roll {1:0.0}", Mathf.DeltaAngle(0, e.x), Mathf.DeltaAngle(0, e.z))));
        else if (go.transform.localEulerAngles.z != 0) s.Add(string.Format(Inv, "turned {0:0.0}", Mathf.DeltaAngle(0, go.transform.localEulerAngles.z)));
        return string.Join(", ", s);
    }
}
