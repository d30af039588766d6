/*
 * Checks single game rules in isolation: stat clamping and change events, ally and child
 * capacities per level, gold-driven levelling and upgrade prices, and task copying. It also covers
 * mission replay, ally saving, crits, the object pool, cross-promo list parsing, task progress
 * counting and ground-restricted bot spawning. Plain objects are built directly where possible.
 * The rest load the test scene and assert on progress text, PlayerPrefs and spawned objects.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
    [Fact]
    public void PlayerStats_ClampBetweenZeroAndMaximum()
    {
        var stats = new PlayerStats(100, 50, 100, 100);
        var reported = new List<int>();
        // Every reported value is collected, so the expected list also checks which calls fire
        // OnValueChanged.
        stats.OnValueChanged += (type, value) => reported.Add(value);
        // Seven calls give six reports: 70 clamps to 50, adding -80 floors at 0, Decriment at 0
        // still reports 0, then 30 and 31, and lowering the maximum to 20 ends at 20. One of the
        // last two calls reports nothing.
        stats[StatType.energy] = 70;
        stats.AddValue(StatType.energy, -80);
        stats.Decriment(StatType.energy);
        stats.SetCurrentValue(StatType.energy, 30);
        stats.Incriment(StatType.energy);
        stats.SetMaxValue(StatType.energy, 20);
        stats.AddValue(StatType.energy, 0);
        Assert.Equal(new[] { 50, 0, 0, 30, 31, 20 }, reported);
    }

    /// <summary>
    /// Each row gives a level, its expected ally and child capacities, and the levels that open the
    /// next slot: level 1 has none yet (first ally at 5, first child at 10), level 10 has one of
    /// each (next at 15 and 20), and level 40 is full at 4 and 3.
    /// </summary>
    [Theory]
    [InlineData(1, 0, 0, 5, 10)]
    [InlineData(10, 1, 1, 15, 20)]
    [InlineData(40, 4, 3, 0, 0)]
    public void AllyInfo_CapacitiesFollowTheLevel(int level, int allies, int children, int nextAlly, int nextChild)
    {
        StaticData.PlayerLevel = level;
        var info = new AllyInfo();
        Assert.Equal(allies, info.AllyCapacity);
        Assert.Equal(children, info.ChildCapacity);
        // Next levels are only checked below the caps of 4 allies and 3 children, where a further
        // slot exists.
        if (allies < 4) Assert.Equal(nextAlly, info.NextAllyLevel);
        // Filling every ally slot must close AllyAllowed, while ChildAllowed still follows child
        // capacity because no children are counted.
        info.Init(allies, 0);
        Assert.False(info.AllyAllowed);
        Assert.Equal(children > 0, info.ChildAllowed);
        if (children < 3) Assert.Equal(nextChild, info.NextChildLevel);
    }

    [Fact]
    public void StaticData_GoldLevelsUpPastEachThresholdAndPricesFollowStatLevels()
    {
        // 100 gold alone is expected not to level up; a further 500 reaches level 5, with
        // GoldCurrent keeping the full 600 and GoldTotal at 27.
        StaticData.AddGold(100);
        Assert.Equal(1, StaticData.PlayerLevel);
        StaticData.AddGold(500);
        Assert.Equal(5, StaticData.PlayerLevel);
        Assert.Equal(27, StaticData.GoldTotal);
        Assert.Equal(600, StaticData.GoldCurrent);
        // At level 30 even 50000 gold leaves the level unchanged, and the saved GoldCurrent is 600
        // + 50000 = 50600.
        StaticData.PlayerLevel = 30;
        StaticData.AddGold(50000);
        Assert.Equal(30, StaticData.PlayerLevel);
        Assert.Equal(50600, PlayerPrefs.GetInt("GoldCurrent"));

        // The expected prices fit 100 per level plus 100: water at level 4 costs 500, and health
        // at its starting level 1 costs 200; water level 4 is expected to give a value of 160.
        StaticData.StatLevels[StatType.water] = 4;
        Assert.Equal(500, StaticData.GetUpgradePrice(StatType.water));
        Assert.Equal(200, StaticData.GetUpgradePrice(StatType.health));
        Assert.Equal(160, StaticData.GetStatValue(StatType.water));
    }

    [Fact]
    public void Task_CopyIsIndependentAndTotalReqSumsTheKeys()
    {
        // Fox 2 plus Wolf 3 gives TotalReq 5; the description holds a backslash followed by n,
        // which the copy turns into a real line break.
        var task = new Task(TaskAction.Kill, new[]
        {
            new Task.TaskKeyValuePair { task_key = "Fox", value = 2 },
            new Task.TaskKeyValuePair { task_key = "Wolf", value = 3 }
        }, null) { description = "Hunt\\nwell", shortDescription = "Hunt" };
        Task copy = task.Copy();
        // Decrementing the copy's first pair to 1 drops its total to 4 while the original stays at
        // 5, so Copy must not share the pairs with the original.
        copy.task_keys_values[0].value--;
        Assert.Equal(4, copy.TotalReq);
        Assert.Equal(5, task.TotalReq);
        Assert.Equal("Hunt\nwell", copy.description);
        Assert.Equal(0, new Task().TotalReq);
        // A radius alone does not make ZoneReq true.
        Assert.False(new Task { radius = 10 }.ZoneReq);
    }

    [Fact]
    public void TaskController_ReplayedMissionStartsAfresh()
    {
        Load();
        // Killing the first mission's target makes one unit of progress; setting the task again
        // must reset the count to 0/2.
        scene.task.Current_task.point.GetComponent<NPCBehaviour>().TakeDamage(100);
        scene.task.SetTask(1);
        Assert.Equal("Completed: 0/2", scene.task.task_box.progress.text);
    }

    [Fact]
    public void AllyController_SavesTheTamedAlliesByIndex()
    {
        Load();
        // Taming index 2 and then index 0 still saves them in ascending order as '0,2'.
        scene.allies.allies[2].AddToHerd();
        scene.allies.allies[0].AddToHerd();
        Assert.Equal("0,2", PlayerPrefs.GetString("TamedAllies"));
        // MaxAllies followed by a reload from saved data must bring back every ally tamed plus
        // three children; ClearAllyData empties the saved index list.
        scene.allies.MaxAllies();
        StaticData.Load();
        Load();
        Assert.All(scene.allies.allies, a => Assert.True(a.ally));
        Assert.Equal(3, scene.allies.GetComponentsInChildren<Ally>().Count(a => a.name == "Child"));
        scene.allies.ClearAllyData();
        Assert.Equal("", PlayerPrefs.GetString("TamedAllies"));
    }

    [Fact]
    public void AttackTail_CritsDoubleSomeHitsFromLevel21()
    {
        Load();
        NPCBehaviour wolf = Spawn("Wolf", Player.position + Vector3.forward * 2);
        // Touching the wolf with the player's interaction trigger gives the tail attack a target,
        // and 10000 HP keeps it alive through 30 hits of at most 10.
        Touch(Player.inter_serch, wolf);
        wolf.HP = 10000;
        // Records the HP lost to each of 30 tail attacks.
        List<int> Hits()
        {
            var hits = new List<int>();
            for (int i = 0; i < 30; i++)
            {
                int hp = wolf.HP;
                Player.AttackTail();
                hits.Add(hp - wolf.HP);
            }
            return hits;
        }
        // Below level 21 every hit deals 5; at 21 the list must hold both 10 and 5, so crits
        // double only some hits.
        Assert.All(Hits(), hit => Assert.Equal(5, hit));
        StaticData.PlayerLevel = 21;
        List<int> crits = Hits();
        Assert.Contains(10, crits);
        Assert.Contains(5, crits);
    }

    [Fact]
    public void MonoPull_PopsFreeEntriesAndGrowsFromTheTemplate()
    {
        MonoPull pull = null;
        // Pool layout: a group named Ball holds an inactive Template and an inactive spare Ball1.
        Host.LoadScene(() =>
        {
            pull = GameScene.New<MonoPull>("Pull");
            Transform group = GameScene.New<Transform>("Ball", pull.transform);
            GameScene.New<Transform>("Template", group).gameObject.SetActive(false);
            GameScene.New<Transform>("Ball1", group).gameObject.SetActive(false);
        });
        pull.Init();
        // The first Pop hands out the spare Ball1; the second finds none free and clones Template
        // into the same group, hence the name Template(Clone).
        GameObject first = pull.Pop("Ball");
        GameObject grown = pull.Pop("Ball");
        Assert.Equal("Ball1", first.name);
        Assert.Equal("Template(Clone)", grown.name);
        Assert.Same(pull.transform.Find("Ball"), grown.transform.parent);
        Assert.True(first.activeSelf && grown.activeSelf);
        // Return deactivates an entry with or without the key, and the next Pop hands back the
        // returned Ball1.
        pull.Return(first, "Ball");
        pull.Return(grown);
        Assert.False(first.activeSelf || grown.activeSelf);
        Assert.Same(first, pull.Pop("Ball"));
        // An unknown key throws KeyNotFoundException rather than returning null.
        Assert.Throws<KeyNotFoundException>(() => pull.Pop("Nothing"));
    }

    [Fact]
    public void CrossPromoBanner_ParsesTheListAndLeavesThisAppOut()
    {
        string list = Path.GetTempFileName();
        // The list mixes ';' and ',' separators, a blank line, CRLF endings and an optional third
        // column; the entry for this app differs from the bundle identifier only in letter case.
        File.WriteAllText(list, "one.png;com.one.game\n\nthis.png,com.example.birdlife\r\ntwo.png,com.two.game,77\r\n");
        // GetCompanyName is expected to return the middle segment of this identifier with its case
        // kept.
        Application.bundleIdentifier = "com.Example.BirdLife";
        CrossPromoBanner banner = null;
        Host.LoadScene(() =>
        {
            banner = GameScene.New<CrossPromoBanner>("Banner", GameScene.New<Canvas>("Promo").transform);
            banner.uiBannerImg = banner.gameObject.AddComponent<UnityEngine.UI.Image>();
            banner.removeThisApp = true;
            // The URL carries both format placeholders in a query after the local list path.
            banner.bannerServerURL = "file://" + list + "?{0}{1}";
        });
        Assert.Equal("Example", banner.GetCompanyName());
        banner.Show();
        // 0.3 seconds lets the load finish; the identifier is then lowered and the file removed,
        // after which the parsed list is checked.
        Host.Run(0.3f);
        Application.bundleIdentifier = "com.example.birdlife";
        File.Delete(list);
        // The blank line and this app's entry are dropped despite the case difference, and a
        // missing third column gives an empty iosId.
        Assert.Equal(new[] { "com.one.game", "com.two.game" }, banner.tempBase.Select(g => g.bundle));
        Assert.Equal(new[] { "", "77" }, banner.tempBase.Select(g => g.iosId));
        Assert.Equal("two.png", banner.tempBase[1].img);
    }

    [Fact]
    public void TaskController_KillCountsOnlyTheTaskKeys()
    {
        Load();
        // A wolf kill leaves the fox mission at 0/2, while a fox kill advances it to 1/2.
        Spawn("Wolf", new Vector3(0, 0, 30)).TakeDamage(100);
        Assert.Equal("Completed: 0/2", scene.task.task_box.progress.text);
        Spawn("Fox", new Vector3(0, 0, 30)).TakeDamage(100);
        Assert.Equal("Completed: 1/2", scene.task.task_box.progress.text);
    }

    [Fact]
    public void TaskController_CatchCountsOnlyDropsInTheZone()
    {
        // After the player enters the task trigger, a grab click is expected to leave progress at
        // 0/1, with the mission point now being the snake itself.
        NPCBehaviour snake = GrabTheSnake();
        Touch(scene.task, Player);
        Host.Click(scene.grab);
        Assert.Equal("Completed: 0/1", scene.task.task_box.progress.text);
        Assert.Same(snake.transform, scene.task.Current_task.point);

        // The snake's own trigger entering and then leaving the zone before the next drop must not
        // count either.
        Host.Click(scene.grab);
        Touch(scene.task, snake.InteractableTrigger);
        Touch(scene.task, snake.InteractableTrigger, "OnTriggerExit");
        Host.Click(scene.grab);
        Assert.Equal("Completed: 0/1", scene.task.task_box.progress.text);
    }

    [Fact]
    public void BotController_SpawnsEachGroundsOwnKeysAndNothingWithoutGround()
    {
        // Mission 3 with a second walkable hill: a 1000 x 1 x 2000 box on layer 13, centred at x
        // 500 and y 0.5, spans x 0 to 1000 and has its top at y 1.
        StaticData.MissionLevel = 3;
        Load(s =>
        {
            GameObject hill = new GameObject("Hill") { layer = 13 };
            hill.AddComponent<BoxCollider>().size = new Vector3(1000, 1, 2000);
            hill.transform.position = new Vector3(500, 0.5f, 0);
            // The mask covers the ground layer and layer 13, and each BotSet ties its keys to one
            // of the two surfaces.
            s.bots.layer_mask = 1 << GameScene.GroundLayer | 1 << 13;
            s.bots.setOfBot = new[]
            {
                new BotSet { objectWithAllowedLayer = s.ground, keys = new[] { "Fox" } },
                new BotSet { objectWithAllowedLayer = hill, keys = new[] { "Wolf" } }
            };
        });
        Host.Run(8);
        List<NPCBehaviour> spawned = scene.bots.GetSpawnedObjects();
        // 7 or 8 bots are expected; those past x 0 stand on the hill as Wolf at height 1, and the
        // rest stand on the ground as Fox at height 0.
        Assert.InRange(spawned.Count, 7, 8);
        Assert.All(spawned, n => Assert.Equal(n.position.x > 0 ? "Wolf" : "Fox", n.task_keys[0]));
        Assert.All(spawned, n => Assert.Equal(n.position.x > 0 ? 1 : 0, n.position.y, 3));

        // With a mask holding only layer 5, nothing is expected to spawn within 3 seconds.
        Load(s => s.bots.layer_mask = 1 << 5);
        Host.Run(3);
        Assert.Empty(scene.bots.GetSpawnedObjects());
    }
}
