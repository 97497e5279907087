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

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static DateStorage_Script Data => Get<DateStorage_Script>("Data_Variables");
}
