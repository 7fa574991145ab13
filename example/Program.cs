/*
 * Reads commands from standard input and runs the game frame by frame. Each command is either a
 * click on a named button or a set of held keys with a frame count and an optional mouse movement.
 * After each command, Report prints the active scene, the player's state, the buttons that can be
 * clicked and the sounds started since the last report. The static fields keep what the previous
 * report saw, so Report prints watched objects, the highlight, the key's turn, saves and the death
 * screen only when they change. Scene 0 is loaded and one frame is run before any input is read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game over the engine's stand-in: reads the player's input a line a step, runs the
/// frames and prints what the player sees and hears.
/// </summary>
public static class Program
{
    const string Usage = "usage: KEYS FRAMES [MOUSE_X MOUSE_Y] (KEYS: - or W+A+S+D+LeftShift+Space+E+Mouse0) | click Start_Game|Load_Menu|Quit|ToCredits|Deactivate";
    /// <summary>
    /// Filled by the AudioSource.played handler and emptied by every Report, so it holds the clip
    /// names started since the last report.
    /// </summary>
    static readonly List<string> heard = new List<string>();
    /// <summary>
    /// The last printed state of each watched object. An object met for the first time is recorded
    /// without printing, so only later changes show.
    /// </summary>
    static readonly Dictionary<GameObject, string> seen = new Dictionary<GameObject, string>();
    static bool deathScreenOpen, highlighted;
    static string keyTurn;
    /// <summary>
    /// Default until the first Report reads the file time. For a missing file,
    /// File.GetLastWriteTimeUtc gives 1 January 1601 UTC, which is not default, so creating the
    /// file later still counts as a save.
    /// </summary>
    static DateTime saved;

    public static void Main()
    {
        // Scenes must be registered before LoadScene(0), because the build index is looked up in
        // the registered list.
        Scenes.Register();
        SceneManager.sceneLoaded += s => Console.WriteLine($"== scene {s.buildIndex} \"{s.name}\" loaded");
        AudioSource.played += source => heard.Add(source.clip ? source.clip.name : "?");
        // LoadScene only marks the scene as pending; the Step below builds and wakes it, then runs
        // one frame.
        SceneManager.LoadScene(0);
        Engine.Step();
        Report();
        string line;
        // Ends at the end of input or once a Quit has set Application.quitting.
        while (!Application.quitting && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "" || line.StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            // RemoveEmptyEntries keeps double spaces from producing empty words that would fail
            // the checks.
            if (!Step(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
                Console.WriteLine(Usage);
            Report();
        }
        Console.WriteLine(Application.quitting ? "quit" : "end of input");
    }

    /// <summary>
    /// For example, "W+LeftShift 30" holds W and LeftShift for 30 frames, and "- 10 5 0" holds no
    /// key for 10 frames with mouse values 5 and 0.
    /// </summary>
    static bool Step(string[] words)
    {
        if (words.Length == 2 && words[0] == "click")
            return Click(words[1]);
        var keys = new List<KeyCode>();
        float x = 0, y = 0;
        // Only 2 or 4 words are accepted, with a frame count from 1 to 100000; && binds tighter
        // than ||, so the word-count test is grouped first.
        if (words.Length != 2 && words.Length != 4 || !int.TryParse(words[1], out int frames) || frames < 1 || frames > 100000)
            return false;
        if (words.Length == 4 && !(float.TryParse(words[2], out x) && float.TryParse(words[3], out y)))
            return false;
        foreach (string name in words[0] == "-" ? new string[0] : words[0].Split('+'))
        {
            // IsDefined rejects numeric text such as "999", which Enum.TryParse accepts. A bad key
            // returns before any frame is run.
            if (!Enum.TryParse(name, out KeyCode key) || !Enum.IsDefined(key))
                return false;
            keys.Add(key);
        }
        Run(keys, frames, x, y);
        return true;
    }

    public static void Run(IEnumerable<KeyCode> keys, int frames, float mouseX = 0, float mouseY = 0)
    {
        Input.Set(keys, mouseX, mouseY);
        // Stops early once a Quit sets Application.quitting, so no frames run after it.
        for (int i = 0; i < frames && !Application.quitting; i++)
            Engine.Step();
    }

    // A click reaches a button of the scene while its UI is shown; the change shows next frame.
    public static bool Click(string button)
    {
        // "Start_Game" maps to different objects in different scenes, because each scene rebuilds
        // the buttons. A button counts only while its UI object is active in the hierarchy.
        if (!Scenes.buttons.TryGetValue(button, out var b) || !b.ui.activeInHierarchy)
            return false;
        b.click();
        // One frame with no keys lets a scene load requested by the click be applied before the
        // report.
        Run(new KeyCode[0], 1);
        return true;
    }

    static void Report()
    {
        Scene scene = SceneManager.GetActiveScene();
        PlayerController p = Scenes.player;
        // The status appears only in Level and while the player exists; the key names are
        // deduplicated.
        string status = scene.name == "Level" && p ? $"pos {p.transform.position} facing {p.transform.localEulerAngles.y:F0} fear {p.fear:F1} keys: {string.Join(",", GameManager.instance.keyList.Distinct())}" : "";
        string shown = string.Join(" ", Scenes.buttons.Where(b => b.Value.ui.activeInHierarchy).Select(b => b.Key));
        Console.WriteLine(string.Join(" ", new[] { $"[{scene.name}]", status, shown == "" ? "" : "buttons: " + shown }.Where(x => x != "")));
        if (heard.Count > 0)
            Console.WriteLine("  sounds: " + string.Join(", ", heard.GroupBy(n => n).Select(g => g.Count() > 1 ? $"{g.Key} x{g.Count()}" : g.Key)));
        heard.Clear();
        foreach (GameObject o in scene.name == "Level" ? Scenes.watched : new List<GameObject>())
        {
            // An object that fails the bool test is reported as removed.
            string state = !o ? "removed" : o.activeInHierarchy ? "shown" : "hidden";
            if (seen.TryGetValue(o, out string was) && was != state)
                Console.WriteLine($"  {o.name} {state}");
            seen[o] = state;
        }
        if (Scenes.highlight && Scenes.highlight.active != highlighted)
            Console.WriteLine(Scenes.highlight.active ? "  highlighted: " + Scenes.highlight.transform.parent.name : "  highlight off");
        highlighted = Scenes.highlight && Scenes.highlight.active;
        // The turn is null while the key is gone, so taking the key prints no turn.
        string turn = Scenes.key ? Scenes.key.transform.localEulerAngles.ToString() : null;
        if (turn != null && keyTurn != null && turn != keyTurn)
            Console.WriteLine("  Key turned to " + turn);
        keyTurn = turn;
        DateTime write = File.GetLastWriteTimeUtc(Application.persistentDataPath + "/SaveData.dat");
        if (write > saved && saved != default)
            Console.WriteLine("  game saved");
        saved = write;
        if (Scenes.deathScreen && Scenes.deathScreen.activated != deathScreenOpen)
            Console.WriteLine(Scenes.deathScreen.activated ? "  DEATH SCREEN open, time frozen" : "  death screen closed");
        deathScreenOpen = Scenes.deathScreen && Scenes.deathScreen.activated;
    }
}
