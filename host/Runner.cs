/*
 * Drives the game from text commands. The constructor resets Engine, sends its reports into Log,
 * registers the scenes and loads one. Each Run turns one command into input calls and frames, then
 * returns only the log lines that command added. After every frame, Frames compares each Text with
 * what was last logged for it and logs the ones that changed, while Look lists every text, button,
 * canvas group and renderer in full. Hovers is static and is filled by Scenes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the game from typed commands, one a line: each runs at least one frame, then what the player
/// sees is printed (each active Text whose content changed, and what the stand-ins report).
/// </summary>
public class Runner
{
    /// <summary>Buttons that take the pointer entering and leaving them (the title photo).</summary>
    public static readonly Dictionary<Button, (Action enter, Action leave)> Hovers = new Dictionary<Button, (Action, Action)>();

    /// <summary>Everything printed since the start.</summary>
    public readonly List<string> Log = new List<string>();

    /// <summary>
    /// Last logged content of each Text; a Text not seen before counts as "", so a new empty Text
    /// is not logged but a new non-empty one is.
    /// </summary>
    readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();

    public Runner(string scene = "title")
    {
        Engine.Reset();
        // Attached before the scene loads, so anything reported during loading and the first frame
        // already lands in Log.
        Engine.Reported += Log.Add;
        Scenes.Register();
        Engine.LoadScene(scene);
        Frames(1);
    }

    public List<string> Run(string line)
    {
        // Log keeps the whole history, and the returned slice starts here, so each call gives back
        // only its own lines.
        int start = Log.Count;
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // An empty or blank line leaves command as "", which falls to the default case and is
        // logged as unknown.
        string command = words.FirstOrDefault() ?? "", rest = string.Join(" ", words.Skip(1));
        switch (command)
        {
            case "click": WithButton(rest, button => button.onClick.Invoke()); break;
            // A button with no Hovers entry yields a tuple of nulls, so nothing is invoked, but
            // WithButton still runs a frame.
            case "hover": WithButton(rest, button => Hovers.GetValueOrDefault(button).enter?.Invoke()); break;
            case "leave": WithButton(rest, button => Hovers.GetValueOrDefault(button).leave?.Invoke()); break;
            // When a guard fails, for example "mouse 5", matching falls through to default and the
            // line is reported as unknown.
            case "mouse" when words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                              && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y):
                Engine.SetMousePosition(x, y);
                Frames(1);
                break;
            // The key is down for one frame and up for the next, so code that polls the key sees
            // both the press and the release.
            case "press": WithKey(rest, key => { Engine.SetKey(key, true); Frames(1); Engine.SetKey(key, false); Frames(1); }); break;
            case "hold": WithKey(rest, key => { Engine.SetKey(key, true); Frames(1); }); break;
            case "release": WithKey(rest, key => { Engine.SetKey(key, false); Frames(1); }); break;
            case "axis": Axes(words.Skip(1).ToArray()); break;
            case "wait" when float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                // Runs 60 frames per second of game time, at least one: "wait 0.5" runs 30 frames,
                // while "wait 0.001" rounds to 0 and so runs 1.
                Frames(Math.Max(1, (int)Math.Round(seconds * 60)));
                break;
            case "look":
                Frames(1);
                Look();
                break;
            case "lua" when words.Length >= 3:
                string value = string.Join(" ", words.Skip(2));
                // An integer value is stored as a number and anything else as the joined text:
                // "lua gold 50" stores 50, "lua mood very calm" stores "very calm".
                DialogueLua.SetVariable(words[1], int.TryParse(value, out int number) ? number : value);
                Frames(1);
                break;
            default: Log.Add("unknown command: " + line); break;
        }
        return Log.GetRange(start, Log.Count - start);
    }

    void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            string scene = Engine.ActiveScene;
            Engine.Frame();
            // That extra frame does not count toward count.
            if (scene != Engine.ActiveScene) Engine.Frame(); // a new scene is first seen after its first frame
            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            {
                // Checked after every frame, so a text that changes and then changes back during
                // one command is logged both times.
                if (text.text != shown.GetValueOrDefault(text, "")) Log.Add(text.gameObject.name + ": " + Flat(text.text));
                shown[text] = text.text;
            }
        }
    }

    /// <summary>
    /// A null text prints as empty, and each line break becomes " / " so a multi-line text stays on
    /// one log line.
    /// </summary>
    static string Flat(string text) => (text ?? "").Replace("\n", " / ");

    /// <summary>
    /// Uses the first child Text's content and falls back to the object's name when there is no
    /// child Text.
    /// </summary>
    static string Label(Button button) => button.GetComponentInChildren<Text>()?.text ?? button.gameObject.name;

    void WithButton(string label, Action<Button> use)
    {
        // Only enabled, interactable buttons can match, either by object name or by visible label;
        // if several match, the first one FindObjectsOfType returns wins.
        Button button = UnityEngine.Object.FindObjectsOfType<Button>()
            .FirstOrDefault(b => b.enabled && b.interactable && (b.gameObject.name == label || Label(b) == label));
        if (button == null)
        {
            Log.Add("no active button: " + label);
            return;
        }
        try { use(button); }
        catch (Exception e) { Log.Add($"error: {e.GetType().Name}: {e.Message}"); } // as Unity's event system, a handler's exception is reported and play goes on
        // The frame runs even when the handler threw.
        Frames(1);
    }

    void WithKey(string name, Action<KeyCode> use)
    {
        // Enum.TryParse is case-sensitive here and also accepts numeric strings, so "32" gives
        // whatever KeyCode has that value.
        if (Enum.TryParse(name, out KeyCode key)) use(key);
        else Log.Add("unknown key: " + name);
    }

    /// <summary>"axis Mouse X 5 Mouse Y -2": one or more axes, each for one frame.</summary>
    void Axes(string[] words)
    {
        // Words pile up as the axis name until a number follows them: "Mouse X 5 Mouse Y -2" sets
        // "Mouse X" to 5 and "Mouse Y" to -2. A number with no name before it is taken as part of
        // the next name.
        List<string> name = new List<string>();
        foreach (string word in words)
        {
            if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float value) && name.Count > 0)
            {
                Engine.SetAxis(string.Join(" ", name), value);
                name.Clear();
            }
            else name.Add(word);
        }
        // Axes already set before a trailing name stay set, but no frame runs.
        if (name.Count > 0 || words.Length == 0) Log.Add("axis needs NAME VALUE");
        else Frames(1);
    }

    void Look()
    {
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            Log.Add(text.gameObject.name + ": " + Flat(text.text) + (text.color != Color.black ? $" ({text.color})" : ""));
        foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
            Log.Add($"[{Label(button)}]" + (button.interactable ? "" : " (off)")
                + (Hovers.ContainsKey(button) ? $" at {((RectTransform)button.transform).anchoredPosition}, size {button.transform.localScale.x:0.###}" : ""));
        foreach (CanvasGroup group in UnityEngine.Object.FindObjectsOfType<CanvasGroup>())
            Log.Add($"{group.gameObject.name}: shown {group.alpha:0.##}");
        foreach (Renderer renderer in UnityEngine.Object.FindObjectsOfType<Renderer>())
        {
            // A renderer with no shared material prints a fresh Material's name and colour.
            Material material = renderer.sharedMaterial ?? new Material();
            // A renderer on an object carrying DetectCollision is listed under its parent's name.
            string name = (renderer.GetComponent<DetectCollision>() != null ? renderer.transform.parent : renderer.transform).gameObject.name;
            // Collapses the doubled space that an empty material name leaves.
            Log.Add($"{name} at {renderer.transform.position}: {material.name} {material.color}".Replace("  ", " "));
        }
    }
}
