// The start: plays the host's part for the game scripts on the engine stand-in. It builds each scene
// the scripts load (see Scenes.cs), runs frames, feeds keys, the mouse and button clicks typed on
// standard input, and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Main starts a run, prints the usage once, then hands each input line to Run until input ends or
/// Host.Quit is set. Run chooses by the first word: a number steps frames, mouse sets the pointer,
/// click presses a button, show prints the scene, and anything else prints the usage. Show lists
/// each live object that has something to report, built from its components and the event system's
/// selection.
/// </summary>
public static class Game
{
    const string Usage = "commands: <n> [key ...] | mouse <x> <y> | click <object name> | show";

    /// <summary>A new run: forgets everything, registers the scenes and loads Logo.</summary>
    public static void Start()
    {
        Host.Reset();
        Scenes.Register();
        Host.Load("Logo");
    }

    /// <summary>Carries out one typed command.</summary>
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // Each of the frames holds the remaining words as keys, so a key reads as newly pressed at
        // most in the first; "3 left" gives GetKeyDown("left") once and GetKey("left") three
        // times, and the loop ends early if a frame quits.
        if (int.TryParse(words[0], out int frames))
            for (int i = 0; i < frames && !Host.Quit; i++) Host.Frame(words.Skip(1));
        else if (words[0] == "mouse" && words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
            Input.mousePosition = new Vector3(x, y, 0);
        else if (words[0] == "click" && words.Length > 1)
        {
            // Dropping the first five characters of the trimmed line removes "click" but keeps
            // spaces inside the name, so "click New Game" looks for "New Game".
            string name = line.Trim().Substring(5).Trim();
            if (!Host.Click(name)) Host.Output("no interactable button " + name);
        }
        else if (words[0] == "show") Show();
        else Host.Output(Usage);
    }

    static void Show()
    {
        Host.Output("scene " + Host.SceneName);
        // The selection is read once before the loop, so every object is compared with the same
        // one; it is null when no live object has an EventSystem.
        var selected = EventSystem.current?.currentSelectedGameObject;
        foreach (var g in Host.Live())
        {
            var parts = new List<string>();
            if (g.GetComponent<Text>() is Text text) parts.Add($"text \"{text.text}\" alpha {text.alpha:0.00}");
            if (g.GetComponent<Image>() is Image image) parts.Add("image " + (image.sprite ? image.sprite.name : "none"));
            if (g.GetComponent<SpriteRenderer>() is SpriteRenderer sprite)
                parts.Add($"sprite {(sprite.sprite ? sprite.sprite.name : "none")} alpha {Math.Clamp(sprite.color.a, 0, 1):0.00}" + (g.transform.localScale.x < 0 ? " facing left" : ""));
            if (g.GetComponent<Button>() is Button button) parts.Add(button.interactable ? "interactable" : "not interactable");
            if (selected == g) parts.Add("selected");
            if (g.GetComponent<LineRenderer>() is LineRenderer line) parts.Add($"line {line.GetPosition(0)} to {line.GetPosition(1)}");
            if (g.GetComponent<Animator>() is Animator animator) parts.Add("animation " + animator.GetInteger("Movement"));
            if (g.GetComponent<Rigidbody2D>() is Rigidbody2D body && body.isKinematic) parts.Add("kinematic");
            if (g.GetComponent<Camera>() != null) parts.Add("camera");
            // An object with nothing else to report is printed only if its transform is a
            // RectTransform, and then it is labelled canvas.
            if (parts.Count == 0 && g.transform is RectTransform) parts.Add("canvas");
            if (parts.Count > 0) Host.Output($"  {g.name} {g.transform.position} {string.Join(", ", parts)}");
        }
    }

    public static void Main()
    {
        Start();
        Host.Output(Usage);
        for (string line; !Host.Quit && (line = Console.ReadLine()) != null;) Run(line);
    }
}
