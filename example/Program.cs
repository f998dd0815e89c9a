/*
 * Drives the game from standard input with no window. An optional --gamepads count goes to Start,
 * which connects that many pads, hooks Scenes.Load to scene loading and loads the Start scene, and
 * the first screen is then printed. Each later line goes to RunLine, which uses Token to turn the
 * line's tokens into press-and-release actions and runs the frames. When the line ran, Screen
 * prints the state again. Token looks pad numbers up in the pads array that Start fills, so Start
 * must run before any pad token is read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.Experimental.Input;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: loads the Start scene, runs frames from input lines and prints the screen as text
/// after each line. A line is "frames [token ...]": each token is held through those frames and
/// pressed in the first.
/// </summary>
public static class Program
{
    static Gamepad[] pads = new Gamepad[0];

    public static void Main(string[] args)
    {
        int count = 0;
        // The bound i + 1 < args.Length makes sure a value follows the flag. If the flag repeats,
        // the last value wins, and a value that is not an integer makes int.Parse throw.
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--gamepads") count = int.Parse(args[i + 1]);
        }
        Start(count);
        Console.Write(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Blank, commented or rejected lines print nothing, so one screen is printed per line
            // that ran.
            if (RunLine(line)) Console.Write(Screen());
        }
    }

    /// <summary>Connects the pads and loads the Start scene.</summary>
    public static void Start(int gamepads)
    {
        pads = EngineHost.ConnectGamepads(gamepads);
        // Removing the handler before adding it leaves one subscription even if Start is called
        // again.
        SceneManager.sceneLoaded -= Scenes.Load;
        SceneManager.sceneLoaded += Scenes.Load;
        SceneManager.LoadScene("Start");
        // Unity finishes LoadScene in a later frame, so one frame runs here before the scene is
        // read.
        EngineHost.Frame();
    }

    /// <summary>Runs one input line; false when it is skipped or not understood.</summary>
    public static bool RunLine(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return false;
        // Zero is accepted: the tokens are then pressed and released with no frame between them.
        if (!int.TryParse(words[0], out int frames) || frames < 0)
        {
            Console.Error.WriteLine("not a frame count: " + words[0]);
            return false;
        }
        // Every token is parsed before any is pressed, so one unknown token leaves no key or
        // button half applied.
        var press = new List<Action<bool>>();
        for (int i = 1; i < words.Length; i++)
        {
            Action<bool> token = Token(words[i]);
            if (token == null)
            {
                Console.Error.WriteLine("unknown token: " + words[i]);
                return false;
            }
            press.Add(token);
        }
        // Presses come before the first frame and releases after the last. For "3 Space", Space is
        // held through three frames and counts as newly pressed only in the first.
        foreach (Action<bool> p in press) p(true);
        for (int f = 0; f < frames; f++) EngineHost.Frame();
        foreach (Action<bool> p in press) p(false);
        return true;
    }

    static Action<bool> Token(string token)
    {
        if (!token.StartsWith("pad"))
        {
            // With a string, Enum.IsDefined matches member names exactly, so case must match and
            // numbers are refused.
            if (!Enum.IsDefined(typeof(KeyCode), token)) return null;
            KeyCode key = Enum.Parse<KeyCode>(token);
            return held => EngineHost.SetKey(key, held);
        }
        int dot = token.IndexOf('.');
        // The pad number sits between "pad" and the dot. In "pad2.aButton" the dot is at 4, so
        // Substring(3, 1) is "2" and pads[1] is used. Numbers outside 1..pads.Length give null.
        if (dot < 0 || !int.TryParse(token.Substring(3, dot - 3), out int n) || n < 1 || n > pads.Length) return null;
        Gamepad pad = pads[n - 1];
        string control = token.Substring(dot + 1);
        int equals = control.IndexOf('=');
        if (equals >= 0)
        {
            // "leftStick=0.5,-1" gives 0.5 and -1. The invariant culture makes the dot the decimal
            // separator on any machine.
            string[] xy = control.Substring(equals + 1).Split(',');
            StickControl stick = control.StartsWith("leftStick=") ? pad.leftStick : control.StartsWith("rightStick=") ? pad.rightStick : null;
            if (stick == null || xy.Length != 2 || !float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                || !float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y)) return null;
            return held => stick.Set(held ? new Vector2(x, y) : Vector2.zero);
        }
        ButtonControl button = control switch
        {
            "aButton" => pad.aButton, "bButton" => pad.bButton, "xButton" => pad.xButton, "yButton" => pad.yButton,
            "leftShoulder" => pad.leftShoulder, "rightShoulder" => pad.rightShoulder, _ => null
        };
        if (button == null) return null;
        return held => button.Set(held);
    }

    /// <summary>The screen as text: scene and time, the map, units and bases, texts and images.</summary>
    public static string Screen()
    {
        var screen = new StringBuilder();
        screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "== {0}  t={1:0.00}s", SceneManager.GetActiveScene().name, Time.time));
        if (MapController.instance != null)
        {
            // A cell whose code is under 200 is drawn and listed as cold; any other code counts as
            // warm.
            int[,] codes = MapController.instance.VerboseMap();
            GameObject[,] objects = MapController.instance.ObjectMap();
            var grid = new char[16, 9];
            var listed = new List<GameObject>();
            var units = new StringBuilder();
            for (int x = 0; x < 16; x++)
            {
                for (int y = 0; y < 9; y++)
                {
                    GameObject o = objects[x, y];
                    grid[x, y] = '.';
                    if (o == null) continue;
                    bool cold = codes[x, y] < 200;
                    char letter = Letter(o.tag);
                    grid[x, y] = cold ? letter : char.ToLower(letter);
                    // An object that covers several cells is drawn in each but listed once, at the
                    // first cell met when scanning x, then y.
                    if (listed.Contains(o)) continue;
                    listed.Add(o);
                    HPManager hp = o.GetComponent<HPManager>();
                    units.AppendLine(string.Format("{0} {1} at ({2},{3}) HP {4}/{5}", cold ? "cold" : "warm", o.tag, x, y, hp.currentHP, hp.maxHP));
                }
            }
            // Heroes are drawn last, so their mark replaces any unit letter in the same cell.
            Hero(grid, "Cold Hero", '@');
            Hero(grid, "Warm Hero", '&');
            for (int y = 8; y >= 0; y--)
            {
                for (int x = 0; x < 16; x++) screen.Append(grid[x, y]);
                screen.AppendLine();
            }
            screen.Append(units);
        }
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects()) Interface(root.transform, screen);
        return screen.ToString();
    }

    static char Letter(string tag)
    {
        switch (tag)
        {
            case "Saber": return 'S';
            case "Archer": return 'A';
            case "Assasin": return 'N';
            case "Mage": return 'M';
            case "ArcherTower": return 'T';
            case "Base": return 'B';
            default: return '?';
        }
    }

    static void Hero(char[,] grid, string name, char mark)
    {
        GameObject hero = GameObject.Find(name);
        if (hero == null) return;
        // Mathf.RoundToInt rounds halves to even, so x 4.5 lands in column 4 and 5.5 in column 6.
        // A hero outside the 16 by 9 grid is not drawn.
        int x = Mathf.RoundToInt(hero.transform.position.x), y = Mathf.RoundToInt(hero.transform.position.y);
        if (x >= 0 && x < 16 && y >= 0 && y < 9) grid[x, y] = mark;
    }

    static void Interface(Transform t, StringBuilder screen)
    {
        // An inactive object hides its whole subtree. A Text prints its name, its text with line
        // breaks shown as " / ", and its colour; an Image prints only its name in brackets.
        if (!t.gameObject.activeInHierarchy) return;
        Text text = t.GetComponent<Text>();
        if (text != null && text.IsActive() && text.text != "") screen.AppendLine(t.name + ": " + text.text.Replace("\n", " / ") + " " + text.color);
        Image image = t.GetComponent<Image>();
        if (image != null && image.IsActive()) screen.AppendLine("[" + t.name + "]");
        for (int i = 0; i < t.childCount; i++) Interface(t.GetChild(i), screen);
    }
}
