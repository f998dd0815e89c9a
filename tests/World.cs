using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one world per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class World
{
    /// <summary>Unloads every object: a scene that the start does not build.</summary>
    public static void Clear()
    {
        EngineHost.ConnectGamepads(0);
        SceneManager.LoadScene("Empty");
        EngineHost.Frame();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) EngineHost.Frame();
    }

    /// <summary>Runs frames until the condition holds; false if it never does within max.</summary>
    public static bool Until(Func<bool> condition, int max)
    {
        for (int i = 0; i < max && !condition(); i++) EngineHost.Frame();
        return condition();
    }

    /// <summary>What the engine writes to stderr while the action runs.</summary>
    public static string Errors(Action action)
    {
        TextWriter old = Console.Error;
        var writer = new StringWriter();
        Console.SetError(writer);
        try { action(); }
        finally { Console.SetError(old); }
        return writer.ToString();
    }

    /// <summary>The start with the given pads, then Main or Tutorial chosen on the menu.</summary>
    public static void Play(string scene, int pads = 0)
    {
        Program.Start(pads);
        if (scene == "Tutorial") Program.RunLine("1 DownArrow");
        Program.RunLine("1 Space");
        Program.RunLine("4");
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
    }

    public static int Code(int x, int y) { return MapController.instance.VerboseMap()[x, y]; }
    public static GameObject At(int x, int y) { return MapController.instance.ObjectMap()[x, y]; }

    /// <summary>Places a unit as the program does; it starts in the next frame.</summary>
    public static GameObject Place(bool cold, int order, int x, int y)
    {
        Assert.True(SpawnController.instance.SpawnChess(cold, order, new Vector3(x, y)));
        return At(x, y);
    }

    /// <summary>The frames between two ticks of the one-second clock.</summary>
    public const int Tick = 61;

    public static int HP(GameObject o) { return o.GetComponent<HPManager>().currentHP; }
    public static Text Text(string name) { return GameObject.Find(name).GetComponent<Text>(); }
}
