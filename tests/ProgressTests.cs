/*
 * Drives the game's progression features end to end: mission import from text, ally taming and
 * breeding, stat upgrades, gold and level saving across a separate game process, the statistics
 * menu and the radar. Tests set up a scene either through Load or by building bare objects inside
 * Host.LoadScene. They then change StaticData or PlayerPrefs directly, click or run frames, and
 * check UI text, saved preferences and object state. Job17 instead reads what a child game process
 * prints.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProgressTests : GameTest
{
    [Fact]
    public void Job14_MissionImport()
    {
        TaskController task = null;
        // Builds a bare scene whose MissionPoints has two children named Nest and Farm, so the
        // last column of a mission line can resolve to one of those transforms.
        Host.LoadScene(() =>
        {
            task = GameScene.New<TaskController>("TaskController");
            task.MP = GameScene.New<MissionPoints>("MissionPoints");
            GameScene.New<Transform>("Nest", task.MP.transform);
            GameScene.New<Transform>("Farm", task.MP.transform);
        });
        // Each line is action, keys with counts, point; 'Snake 1 Wolf 2' is expected to split into
        // two key-count pairs, and the Catch line is expected at index 2 of three tasks.
        task.MissionText = new TextAsset("Kill,Fox 2,Nest\nCatch,Snake 1 Wolf 2,Farm");
        Host.ContextMenu(task, "Parse Mission");
        // The same MissionText field is reused for descriptions, one line per task in order, so
        // the second line becomes task 1's description.
        task.MissionText = new TextAsset("Fly free\nHunt 2 foxes\nCarry a snake and 2 wolves");
        Host.ContextMenu(task, "ParseDescriptions");
        Host.ContextMenu(task, "SetReward");

        Assert.Equal(3, task.tasks.Count);
        Assert.Equal(TaskAction.Catch, task.tasks[2].action_req);
        Assert.Equal(new[] { "Snake 1", "Wolf 2" }, task.tasks[2].task_keys_values.Select(kv => kv.task_key + " " + kv.value));
        Assert.Equal("Farm", task.tasks[2].point.name);
        Assert.Equal("Hunt 2 foxes", task.tasks[1].description);
        // Rewards are expected to rise by 100 per task index: 0, 100, 200.
        Assert.Equal(new[] { 0, 100, 200 }, task.tasks.Select(t => t.reward));
    }

    [Fact]
    public void Job15_AlliesAndBabies()
    {
        Load();
        Ally friend = scene.allies.allies[0];
        // Below level 5 the ally button stays hidden and the popup states the level requirement;
        // the trigger exit then ends this first contact before the level is raised.
        Touch(Player.inter_serch, friend);
        Assert.False(scene.ally.gameObject.activeSelf);
        Assert.Equal("You must be at lest level 5 to get a new ally", scene.task.popup.label.text);
        Touch(Player.inter_serch, friend, "OnTriggerExit");

        // At level 5 one ally slot opens; taming ally index 0 saves a count of 1 and the index
        // list '0'.
        StaticData.PlayerLevel = 5;
        Approach(friend, scene.ally);
        Assert.Equal("ally", Player.btn_ally_image.sprite.name);
        Host.Click(scene.ally);
        Assert.True(friend.ally);
        Assert.Equal(1, PlayerPrefs.GetInt("AllyCount"));
        Assert.Equal("0", PlayerPrefs.GetString("TamedAllies"));
        // The starting distance is measured from the player's actual position, and 10 seconds of
        // following must cut it by more than 20 units.
        friend.transform.position = new Vector3(40, 0, 40);
        float distance = Vector3.Distance(friend.transform.position, Player.position);
        Host.Run(10);
        Assert.True(Vector3.Distance(friend.transform.position, Player.position) < distance - 20, "the ally follows");

        // At level 10 the same button switches to the breed sprite; clicking it adds a tamed
        // object named Child at 0.75 scale and raises ChildCount to 1.
        StaticData.PlayerLevel = 10;
        Touch(Player.inter_serch, friend);
        Assert.Equal("baby", Player.btn_ally_image.sprite.name);
        Host.Click(scene.ally);
        Ally baby = GameObject.Find("Child").GetComponent<Ally>();
        Assert.True(baby.ally && baby.child_flag);
        Assert.Equal(0.75f, baby.transform.localScale.x);
        Assert.Equal(1, PlayerPrefs.GetInt("ChildCount"));
    }

    [Fact]
    public void Job15_AlliesRestoredAtStart()
    {
        // Saved indexes 0 and 2 plus one child must be restored at load, with the two tamed allies
        // and the child placed at fixed spots.
        PlayerPrefs.SetString("TamedAllies", "0,2");
        StaticData.ally_info.Init(2, 1);
        Load();
        Assert.Equal(new[] { true, false, true, false, false }, scene.allies.allies.Select(a => a.ally));
        Assert.Equal(new Vector3(-30, 0.5f, -25), scene.allies.allies[0].transform.position);
        Assert.Equal(new Vector3(-15, 0.5f, -25), scene.allies.allies[2].transform.position);
        Assert.Equal(new Vector3(0, 0.5f, -50), GameObject.Find("Child").transform.position);
    }

    [Fact]
    public void Job16_Upgrades()
    {
        Load();
        // 350 gold covers one 200-gold health upgrade: 150 remains, the next price is 300, the
        // saved level is 2, and max and current health both become 120.
        StaticData.GoldCurrent = 350;
        Host.Click(scene.upgradesButton);
        Assert.Equal("350", scene.upgrades.gold.text);
        Assert.Equal("200", scene.upgrades.health.price_label.text);
        Assert.Equal(0.1f, scene.upgrades.health.slider.value);
        Assert.Equal("200", scene.upgrades.energy.price_label.text);
        Assert.Equal("crit_locked", scene.upgrades.crit.sprite.name);

        Host.Click(scene.upgrades.health.button.GetComponent<Button>());
        Assert.Equal("150", scene.upgrades.gold.text);
        Assert.Equal("300", scene.upgrades.health.price_label.text);
        Assert.Equal(2, PlayerPrefs.GetInt("HealthLevel"));
        Assert.Equal(120, Stats.GetMaxValue(StatType.health));
        Assert.Equal(120, Stats[StatType.health]);

        // With 150 gold left, the water level is expected to stay at 1 after this click.
        Host.Click(scene.upgrades.water.button.GetComponent<Button>());
        Assert.Equal(1, StaticData.StatLevels[StatType.water]);
        // Show is called again so the crit icon reflects the new level 21.
        StaticData.PlayerLevel = 21;
        scene.upgrades.Show();
        Assert.Equal("crit_unlocked", scene.upgrades.crit.sprite.name);
    }

    [Fact]
    public void Job17_GoldLevelsAndSaving()
    {
        // From fresh data, 150 gold is expected to reach level 2 with 50 left in GoldTotal;
        // LoadDefault then resets gold and level before the first child run.
        StaticData.AddGold(150);
        Assert.Equal(2, StaticData.PlayerLevel);
        Assert.Equal(50, StaticData.GoldTotal);
        StaticData.LoadDefault();
        Assert.Equal(0, StaticData.GoldCurrent);
        Assert.Equal(1, StaticData.PlayerLevel);

        // The first run sees the defaults and prints the tutorial welcome; reloading StaticData
        // afterwards reads back what that run saved, including the finished tutorial flag.
        string first = Start();
        Assert.Contains("Tutorial: Welcome", first);
        Assert.Contains("Gold: 0, level 1", first);
        PlayerPrefs.path = PlayerPrefs.path;
        StaticData.Load();
        Assert.True(StaticData.Tutorial);
        // HigestLevel 3 and another 150 gold are saved before the second run, which must skip the
        // tutorial and open mission 3.
        StaticData.HigestLevel = 3;
        StaticData.AddGold(150);
        string second = Start();
        Assert.DoesNotContain("Tutorial:", second);
        Assert.Contains("Gold: 150, level 2, tutorial done: True", second);
        Assert.Contains("Mission 3: Follow the guide to the nest", second);
    }

    /// <summary>Starts the game as its own program, on this test's saved data.</summary>
    static string Start()
    {
        // Runs the game assembly under dotnet with argument 1; the path is quoted so spaces
        // survive, and the environment variable points the child at this test's preferences file.
        var start = new ProcessStartInfo("dotnet", "\"" + typeof(GameScene).Assembly.Location + "\" 1") { RedirectStandardOutput = true };
        start.Environment["PLAYERPREFS_PATH"] = PlayerPrefs.path;
        using (Process game = Process.Start(start))
        {
            // Output is read to the end before WaitForExit so a full stdout pipe cannot stall the
            // child while the parent waits; any nonzero exit code fails the test.
            string output = game.StandardOutput.ReadToEnd();
            game.WaitForExit();
            Assert.Equal(0, game.ExitCode);
            return output;
        }
    }

    [Fact]
    public void Job18_Statistics()
    {
        // Level 3 with two allies and one child: the menu should show two of five herd marks and
        // one of three breed marks, and hide the herd message.
        StaticData.PlayerLevel = 3;
        StaticData.ally_info.Init(2, 1);
        Load();
        Host.Click(scene.menuButton);
        // One frame is run so the opened menu can fill its labels.
        Host.Run(Host.frameTime);
        Assert.Equal("Level: 3", scene.statistics.level.text);
        Assert.Equal("Hunger: 100", scene.statistics.hunger.text);
        Assert.Equal(new[] { true, true, false, false, false }, scene.statistics.herd.Select(h => h.activeSelf));
        Assert.Equal(new[] { true, false, false }, scene.statistics.breed.Select(b => b.activeSelf));
        Assert.False(scene.statistics.message_herd.gameObject.activeSelf);
        Assert.Equal(200, scene.statistics.herd_parent.sizeDelta.x);

        Host.Click(scene.closeMenu);
        // 200 more gold is expected to raise level 3 to 4, which the reopened menu must show.
        StaticData.AddGold(200);
        Host.Click(scene.menuButton);
        Assert.Equal("Level: 4", scene.statistics.level.text);
    }

    [Fact]
    public void Job19_Radar()
    {
        Load();
        // A wolf 30 units along z and a snake 200 units along x; with the player at yaw 90, the
        // radar must turn to 90 on z, and mark 2 must sit at (0, 30, 0) with a width of about
        // 8.89.
        Spawn("Wolf", new Vector3(0, 0, 30));
        Spawn("Snake", new Vector3(200, 0, 0));
        Player.RotY = 90;
        Host.Run(Host.frameTime);
        Image[] marks = scene.radar.radarObjects.Select(m => m.GetComponent<Image>()).ToArray();
        Assert.Equal(Color.blue, marks[0].color);
        Assert.Equal(Color.green, marks[1].color);
        Assert.Equal(Color.red, marks[2].color);
        Assert.Equal(0, marks[3].color.a);
        Assert.Equal(new Vector3(0, 30, 0), marks[2].transform.localPosition);
        Assert.Equal(8.89f, marks[2].GetComponent<RectTransform>().sizeDelta.x, 2);
        Assert.Equal(90, scene.radar.transform.eulerAngles.z, 3);

        // After 12 seconds the bot controller must be full at max_objects, and every mark past the
        // first must be visible.
        Host.Run(12);
        Assert.Equal(scene.bots.max_objects, scene.bots.GetSpawnedObjects().Count);
        Assert.All(marks.Skip(1), mark => Assert.Equal(1, mark.color.a));
    }
}
