using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Starts the game: plays the engine's part for the game scene, hands control to MainConroller
/// and runs the given seconds of game time (30 by default), then prints the game's state.
/// </summary>
static class Program
{
    static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 30;
        Console.WriteLine("Saved data: " + PlayerPrefs.path);
        GameScene scene = GameScene.Load();
        Host.Run(Host.frameTime);

        // A console has no touch screen: tap through the tutorial as a player would.
        while (scene.tutorial.gameObject.activeSelf)
        {
            Console.WriteLine("Tutorial: " + scene.tutorial.message.text);
            if (!Host.Click(scene.clicker))
                Host.Click(new[] { scene.menuButton, scene.upgradesButton }.First(b => b.transform.parent == scene.tutorial.transform));
        }
        Host.Click(scene.closeMenu);

        // Likewise it taps continue on the win screen and try again on the lose screen.
        for (int i = (int)Math.Round(seconds / Host.frameTime); i > 0; i--)
        {
            Host.Frame();
            if (Host.Click(scene.winContinue)) Console.WriteLine("Won: continue to mission " + StaticData.MissionLevel);
            if (Host.Click(scene.tryAgain)) Console.WriteLine("Lost: try again");
        }

        PlayerStats stats = scene.player.Stats;
        Console.WriteLine();
        Console.WriteLine("Mission {0}: {1} {2}", StaticData.MissionLevel, scene.task.task_box.task.text, scene.task.task_box.progress.text);
        Console.WriteLine("Stats: " + string.Join(", ", Enum.GetValues(typeof(StatType)).Cast<StatType>().Select(s => s + " " + stats[s] + "/" + stats.GetMaxValue(s))));
        Console.WriteLine("Gold: {0}, level {1}, tutorial done: {2}", StaticData.GoldCurrent, StaticData.PlayerLevel, StaticData.Tutorial);
        Console.WriteLine("NPCs spawned: " + string.Join(", ", scene.bots.GetSpawnedObjects().Select(n => n.name + " at " + n.position)));
        Console.WriteLine("Script errors: " + Host.Errors.Count);
        return Host.Errors.Count == 0 ? 0 : 1;
    }
}
