/*
 * Drives the engine from text commands. The constructor points the engine's output at the writer
 * and registers the scenes. Start loads the first scene, and Run turns each line into pointer,
 * key, button or scene changes, each followed by whole frames of 1/30 s. Input is always set on
 * the engine before the frames that read it. Look prints a snapshot of the live objects and the
 * game state without advancing time.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the Unity player's part: loads the scenes built in code, runs the frames (30 a second) and
/// turns the typed commands into touches, key presses and button clicks.
/// </summary>
public class Session
{
    public const int FramesPerSecond = 30;

    readonly TextWriter output;

    public Session(TextWriter output)
    {
        this.output = output;
        // Engine.Output is static, so engine log lines go to the writer of the Session constructed
        // last.
        Engine.Output = output.WriteLine;
        Scenes.Register();
    }

    /// <summary>Loads the first scene and runs its first frame.</summary>
    public void Start(string scene)
    {
        Engine.LoadScene(scene);
        Frames(1);
    }

    /// <summary>Runs one command line; `#` starts a comment.</summary>
    public void Run(string line)
    {
        // Everything after the first '#' is dropped and the rest is split on spaces, so "tap 100
        // 200 # hi" gives tap, 100, 200. A blank or comment-only line does nothing.
        string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;

        // Parsing uses the invariant culture, so "0.5" reads the same on every locale. A missing
        // word throws IndexOutOfRangeException and a bad number throws FormatException; both are
        // caught below.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        try
        {
            switch (words[0])
            {
                case "wait":
                    Wait(Number(1));
                    break;
                case "look":
                    Look();
                    break;
                case "tap":
                    Tap(Number(1), Number(2));
                    break;
                case "swipe":
                    // The optional fifth number is the duration; the default of 0.2 s makes 6
                    // moving frames.
                    Swipe(Number(1), Number(2), Number(3), Number(4), words.Length > 5 ? Number(5) : 0.2f);
                    break;
                case "key":
                    // An unknown key name makes Enum.Parse throw ArgumentException, which ends in
                    // the "cannot read" message.
                    Engine.PressKey(Enum.Parse<KeyCode>(words[1]));
                    Frames(1);
                    break;
                case "press":
                    // With no value, a scrollbar name cannot be set and is reported as "no
                    // button".
                    Press(words[1], words.Length > 2 ? Number(2) : (float?)null);
                    break;
                case "scene":
                    SceneManager.LoadScene(words[1]);
                    Frames(1);
                    break;
                default:
                    output.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            // Only these parse-type errors are caught; any other exception thrown while a command
            // runs reaches the caller.
            output.WriteLine("cannot read: " + line.Trim());
        }
    }

    public void Frames(int count)
    {
        // Each frame advances time by 1/30 s, about 0.0333 s.
        for (int i = 0; i < count; i++) Engine.Frame(1f / FramesPerSecond);
    }

    /// <summary>
    /// The length is rounded to whole frames: 1.5 s runs 45 frames, and 0.01 s rounds to 0 frames
    /// and runs nothing.
    /// </summary>
    public void Wait(float seconds) => Frames((int)Math.Round(seconds * FramesPerSecond));

    public void Tap(float x, float y)
    {
        // The press and the release land in separate frames, so scripts see the pointer held for
        // exactly one frame before it lifts.
        Engine.SetPointer(x, y);
        Engine.SetPointerHeld(true);
        Frames(1);
        Engine.SetPointerHeld(false);
        Frames(1);
    }

    public void Swipe(float x1, float y1, float x2, float y2, float seconds)
    {
        // At least one step is always taken. For 0.2 s that is 6 steps, so a swipe from 0,0 to
        // 60,0 moves 10 px a frame and ends exactly on 60,0, using steps + 2 frames in all.
        int steps = Math.Max(1, (int)Math.Round(seconds * FramesPerSecond));
        Engine.SetPointer(x1, y1);
        Engine.SetPointerHeld(true);
        Frames(1);
        for (int i = 1; i <= steps; i++)
        {
            Engine.SetPointer(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps);
            Frames(1);
        }
        Engine.SetPointerHeld(false);
        Frames(1);
    }

    void Press(string name, float? value)
    {
        // A button wins over a scrollbar with the same name. When the name matches nothing, the
        // message is printed and no frame runs.
        if (Build.Buttons.TryGetValue(name, out System.Action click)) click();
        else if (Build.Scrollbars.TryGetValue(name, out UnityEngine.UI.Scrollbar bar) && value.HasValue) bar.value = value.Value;
        else
        {
            output.WriteLine("no button " + name);
            return;
        }
        Frames(1);
    }

    /// <summary>Where a world point shows on screen, in pixels from the bottom left.</summary>
    public static (int x, int y) Pixel(Vector3 world)
    {
        Camera cam = Camera.main;
        Vector3 v = cam.WorldToViewportPoint(world);
        // Viewport coordinates run from 0 to 1 and are scaled by the camera's pixel size, so
        // viewport 0.5,0.25 on 800×600 gives 400,150.
        return ((int)Math.Round(v.x * cam.pixelWidth), (int)Math.Round(v.y * cam.pixelHeight));
    }

    /// <summary>Prints what the player would see.</summary>
    public void Look()
    {
        output.WriteLine($"== {SceneManager.GetActiveScene().name}, {Time.time:0.0} s ==");
        // Taken once, so every section below reports the same set of active objects.
        var live = Engine.Objects.Where(o => o.activeInHierarchy).ToList();

        // Only objects with a collider get a position line, marked trail while their trail emits
        // and outline if any renderer beneath them is on the Outline layer.
        foreach (GameObject go in live.Where(o => o.GetComponent<Collider>() != null))
        {
            (int x, int y) = Pixel(go.transform.position);
            string marks = (go.GetComponent<TrailRenderer>()?.emitting == true ? " trail" : "")
                + (go.GetComponentsInChildren<Renderer>().Any(r => r.gameObject.layer == Build.Outline) ? " outline" : "");
            output.WriteLine($"  {go.name} [{go.tag}] at {x},{y}{marks}");
        }

        // Effects are clones without a collider, grouped by name, so three "Splash(Clone)" objects
        // print as "Splash(Clone) x3".
        var effects = live.Where(o => o.name.EndsWith("(Clone)") && o.GetComponent<Collider>() == null)
            .GroupBy(o => o.name).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key).ToList();
        if (effects.Count > 0) output.WriteLine("Effects: " + string.Join(", ", effects));

        foreach (TextMeshProUGUI text in live.Select(o => o.GetComponent<TextMeshProUGUI>()).Where(t => t != null && !string.IsNullOrEmpty(t.text)))
        {
            output.WriteLine($"Text {text.name}: \"{text.text}\"");
        }

        foreach (UnityEngine.UI.Image image in live.Select(o => o.GetComponent<UnityEngine.UI.Image>()).Where(i => i != null && i.sprite))
        {
            output.WriteLine($"Image {image.name}: {image.sprite.name}");
        }

        if (Build.Panels.Count > 0)
        {
            // The `p => p` test uses Unity's object truth test to skip destroyed panels.
            output.WriteLine("Panels: " + string.Join(", ", Build.Panels.Where(p => p).Select(p => p.name + (p.GetBool("Open") ? " open" : " closed"))));
        }

        var overlays = Build.Overlays.Where(o => o && o.activeInHierarchy).Select(o => o.name).ToList();
        if (overlays.Count > 0) output.WriteLine("Shown: " + string.Join(", ", overlays));

        GameManager gm = GameManager.Instance;
        PlayerManager player = PlayerManager.Instance;
        if (gm && player)
        {
            // Lost takes precedence over paused.
            string state = gm.Lost ? "lost" : gm.Paused ? "paused" : "running";
            // The default mesh is shown while it is active; otherwise the first active stage
            // object is shown, or none when no stage is active.
            GameObject mesh = player.defaultDonutMesh.activeSelf ? player.defaultDonutMesh
                : player.donutStages.Select(s => s.obj).FirstOrDefault(o => o.activeSelf);
            string meshName = mesh ? $"{mesh.name} ({mesh.GetComponentInChildren<MeshRenderer>().material?.name})" : "none";
            output.WriteLine($"Game: {state}, speed {gm.GlobalSpeed:0.00}{(gm.bossfight ? ", boss fight" : "")}{(player.godMode ? ", god mode" : "")}");
            output.WriteLine($"Donut: health {player.Health:0}, mesh {meshName}");
            if (gm.activeEffect && gm.activeEffect.activeSelf) output.WriteLine("Overlay: " + gm.activeEffect.GetComponent<UnityEngine.UI.Image>().color);
        }

        foreach (var bar in Build.Scrollbars) output.WriteLine($"Scrollbar {bar.Key}: {bar.Value.value:0.000}");
        if (Build.Buttons.Count + Build.Scrollbars.Count > 0)
        {
            // Scrollbar names are listed with the buttons because `press` accepts both.
            output.WriteLine("Buttons: " + string.Join(", ", Build.Buttons.Keys.Concat(Build.Scrollbars.Keys)));
        }
    }
}
