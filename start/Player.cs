// The start: does the engine player's part. It builds the scenes (Scenes.cs), loads Intro and takes typed
// commands, one a line, from standard input: each frame is a fixed step of 0.02 s. The README lists them.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// Each command's frame advances Time.time by this times Time.timeScale, so at timeScale 1
    /// fifty frames make one second.
    /// </summary>
    public const float step = 0.02f;

    static void Main()
    {
        Start();
        // Stops when standard input ends or when a command makes the engine quit.
        for (string line; (line = Console.ReadLine()) != null && Do(line);) { }
    }

    public static void Start()
    {
        // Both cultures are set to invariant so that float.Parse of typed numbers and the printed
        // figures use a dot, whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        Scenes.Register();
        Engine.Load("Intro");
    }

    // Carries out one command; false once the program has quit.
    public static bool Do(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The rest of the line, single-spaced: "button Play_Button" gives "Play_Button", and press
        // or key keeps a key name that has spaces.
        var name = string.Join(" ", words.Skip(1));
        GameObject Target() => name == "" ? null : GameObject.Find(name);
        switch (words.FirstOrDefault())
        {
            case null: break;
            case "wait":
                // Rounds the seconds to whole frames, so "wait 0.5" gives 25 steps, and stops
                // early once the engine has quit.
                for (int n = (int)Math.Round(float.Parse(words[1]) / step); n > 0 && !Engine.quit; n--) Engine.Step(step);
                break;
            // Screen pixels. Step clears held inputs each frame, but this position stays until the
            // next mouse command.
            case "mouse": Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2])); break;
            case "click": Frame("mouse0"); break;
            case "press": case "key": Frame(name); break;
            case "axis": Input.axes[words[1]] = float.Parse(words[2]); break;
            case "button":
                var button = Target()?.GetComponent<Button>();
                // Fires only an interactable button with no disabled Canvas above it, and calls
                // its onClick before the frame is stepped.
                if (button && button.interactable && Shown(button.transform)) Frame(null, button.onClick);
                else Console.WriteLine("no usable button " + name);
                break;
            // Calls TextScript directly and steps no frame, so time does not move.
            case "hover": Target()?.GetComponent<TextScript>()?.StartOver(); break;
            case "leave": Target()?.GetComponent<TextScript>()?.EndOver(); break;
            case "show": Show(); break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
        return !Engine.quit;
    }

    // A frame with a button, key or mouse button held, or a UI button clicked.
    static void Frame(string input, Action click = null)
    {
        // Engine.Step clears Input.down at its end, so the input reads as down in this one frame
        // only.
        if (input != null) Input.down.Add(input);
        click?.Invoke();
        Engine.Step(step);
    }

    /// <summary>
    /// Walks up to the root: a parent without a Canvas passes, and any disabled Canvas on the way
    /// hides the button.
    /// </summary>
    static bool Shown(Transform t) => t == null || t.GetComponent<Canvas>()?.enabled != false && Shown(t.parent);

    static void Show()
    {
        Console.WriteLine($"time {Time.time:F2} timeScale {Time.timeScale}");
        foreach (var g in Engine.objects.Where(g => g.activeInHierarchy))
        {
            var t = g.transform;
            var line = $"{Path(t)} ({t.position.x:F2}, {t.position.y:F2})";
            if ((t.rotation * Vector3.right).x < 0) line += " facing left";
            if (t.localScale.x != 1 || t.localScale.y != 1) line += $" scale ({t.localScale.x:F2}, {t.localScale.y:F2})";
            // Skip(1) passes over the Transform, which the GameObject constructor adds first.
            foreach (var c in g.components.Skip(1)) line += " | " + Describe(c);
            Console.WriteLine(line);
        }
    }

    static string Path(Transform t) => t.parent == null ? t.gameObject.name : Path(t.parent) + "/" + t.gameObject.name;

    /// <summary>
    /// Newlines in a Text are escaped so that each object stays on one output line; a disabled
    /// Behaviour is marked " off".
    /// </summary>
    static string Describe(Component c) => c.GetType().Name + (c is Behaviour { enabled: false } ? " off" : "") + c switch
    {
        Text x => $" \"{x.text.Replace("\n", "\\n")}\" {x.color}",
        Image x => " " + x.color,
        Button x => x.interactable ? " interactable" : " not interactable",
        LineRenderer x => x.enabled ? $" from {x.positions[0]} to {x.positions[1]}" : "",
        SpriteRenderer x => $" {x.color} material {x.material.color}",
        Animator x => " " + x.state,
        AudioSource x => x.isPlaying ? " playing" : "",
        _ => ""
    };
}
