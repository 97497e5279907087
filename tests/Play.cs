// Drives the example's scenes through the engine stand-in, as typed commands would.
using System.Collections.Generic;

using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static List<string> Printed = new List<string>();

    public static void Start()
    {
        Printed = new List<string>();
        Host.Output = Printed.Add;
        Game.Start();
    }

    public static void Run(params string[] lines)
    {
        foreach (var line in lines) Game.Run(line);
    }

    /// <summary>Skips the splash to the main menu.</summary>
    public static void ToMenu()
    {
        Start();
        Run("1 a", "1");
    }

    /// <summary>Starts a run in a level scene and lets the player land.</summary>
    public static void Level(string scene = "MainLevel")
    {
        Start();
        Host.Load(scene);
        Run("10");
    }

    /// <summary>Puts the pointer over a world point, through the main camera.</summary>
    public static void Aim(float x, float y)
    {
        var camera = Camera.main.transform.position;
        float unit = Camera.ScreenHeight / (2 * Camera.main.orthographicSize);
        Game.Run(System.FormattableString.Invariant($"mouse {Camera.ScreenWidth / 2 + (x - camera.x) * unit} {Camera.ScreenHeight / 2 + (y - camera.y) * unit}"));
    }

    /// <summary>Fires the given bubble toward a world point.</summary>
    public static void Shoot(GameObject prefab, float x, float y)
    {
        Player.bubbleSlotArray[0] = prefab;
        Aim(x, y);
        Run("1 mouse0");
    }

    public static Player_Script Player => Get<Player_Script>("Player");
    public static Rigidbody2D Body => Get<Rigidbody2D>("Player");

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static DateStorage_Script Data => Get<DateStorage_Script>("Data_Variables");
}
