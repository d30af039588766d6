/*
 * Runs NPC and mission behaviour in the loaded scene over simulated time: wandering, aggression,
 * death and corpse removal, fleeing, helper components, zone spawning, mission completion with its
 * win screen, and the mission jump. Tests spawn NPCs at fixed positions, advance time with
 * Host.Run, and check states, distances and progress text.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : GameTest
{
    [Fact]
    public void Job10_NPCLife()
    {
        Load();
        NPCBehaviour fox = Spawn("Fox", new Vector3(300, 0, 300));
        // After 20 seconds the far fox must have moved more than 1 unit from its spawn point.
        Host.Run(20);
        Assert.True(Vector3.Distance(fox.position, new Vector3(300, 0, 300)) > 1, "the fox wanders");

        // A wolf 15 units out turns aggressive and closes to under 10 units within 3 seconds.
        NPCBehaviour wolf = Spawn("Wolf", new Vector3(0, 0, 15));
        Host.Run(3);
        Assert.Equal(NPCBehaviour.States.Agressive, wolf.state);
        Assert.True(Vector3.Distance(wolf.position, Player.position) < 10, "the wolf closes in");
        // Calling OnStateEnter directly triggers the attack without waiting for the animator; one
        // bite takes health from 100 to 90 and flashes the damage popup.
        new NPCAttackSMB().OnStateEnter(wolf.anim, default(AnimatorStateInfo), 0);
        Assert.Equal(90, Stats[StatType.health]);
        Assert.True(Player.damage_popup.anim.GetCurrentAnimatorStateInfo(0).IsName("Flash"));

        // A fatal hit turns the wolf into food and hides its health bar; it must still be active
        // at 9 seconds and gone by 10.5.
        wolf.TakeDamage(100);
        Assert.Equal(InterractableType.Food, wolf.interractale_type);
        Assert.True(wolf.anim.GetCurrentAnimatorStateInfo(0).IsName("Death"));
        Assert.False(wolf.indicator.bar.activeSelf);
        Host.Run(9);
        Assert.True(wolf.gameObject.activeSelf);
        Host.Run(1.5f);
        Assert.False(wolf.gameObject.activeSelf);

        NPCBehaviour corpse = Spawn("Fox", new Vector3(0, 0, 25));
        // Setting isDead before Init makes a fresh spawn start as a corpse, which also disappears
        // within 10.5 seconds.
        corpse.isDead = true;
        corpse.Init();
        Assert.Equal(InterractableType.Food, corpse.interractale_type);
        Host.Run(10.5f);
        Assert.False(corpse.gameObject.activeSelf);
    }

    [Fact]
    public void Job10_NPCLife_CowardFleesAndCalmsDown()
    {
        Load();
        NPCBehaviour fox = Spawn("Fox", new Vector3(0, 0, 5));
        // Any damage, even 1, panics the fox, which then runs more than 3 units in a second; once
        // the player is moved 500 units away on both axes, the fox returns to Idle within a
        // second.
        fox.TakeDamage(1);
        Assert.Equal(NPCBehaviour.States.Panic, fox.state);
        Host.Run(1);
        Assert.True(Vector3.Distance(fox.position, new Vector3(0, 0, 5)) > 3, "the fox runs");
        Player.transform.position = new Vector3(500, 0, 500);
        Host.Run(1);
        Assert.Equal(NPCBehaviour.States.Idle, fox.state);
    }

    [Fact]
    public void Job10_NPCLife_Helpers()
    {
        Load();
        NPCBehaviour snake = Spawn("Snake", new Vector3(0, 0, 8));
        NPCAutoBattleRange range = snake.gameObject.AddComponent<NPCAutoBattleRange>();
        // A squared range of 100 means 10 units: the snake spawned 8 units along z turns
        // aggressive after 1.1 seconds, and with the player moved to z -100 it is 108 units away
        // and back to Idle.
        range.agrro_range_sqr = 100;
        Host.Run(1.1f);
        Assert.Equal(NPCBehaviour.States.Agressive, snake.state);
        Player.transform.position = new Vector3(0, 0, -100);
        Host.Run(1.1f);
        Assert.Equal(NPCBehaviour.States.Idle, snake.state);

        NPCBehaviour still = Spawn("Fox", new Vector3(0, 0, 20));
        // NPCDontMove must keep the fox fixed for 10 seconds even with mobility set to 1.
        still.gameObject.AddComponent<NPCDontMove>();
        still.mobility = 1;
        Host.Run(10);
        Assert.Equal(new Vector3(0, 0, 20), still.position);

        // The dancer starts 10 units from its beacon; at speed 5 for one second it should end
        // about 10 - 5 = 5 units away, hence the range 4 to 6.
        NPCDance dancer = Spawn("Fox", new Vector3(0, 0, 30)).gameObject.AddComponent<NPCDance>();
        dancer.target = new GameObject("Beacon").transform;
        dancer.target.position = new Vector3(0, 0, 40);
        dancer.speed = 5;
        dancer.rotation_speed = 5;
        Host.Run(1);
        Assert.InRange(Vector3.Distance(dancer.transform.position, dancer.target.position), 4, 6);
    }

    [Fact]
    public void Job11_Spawning()
    {
        Load(s =>
        {
            // A 30-unit trigger zone far off at x -400 may spawn up to 9 snakes within 10 units of
            // its centre.
            SpawnZone zone = GameScene.Trigger<SpawnZone>("Zone", null, 30);
            zone.transform.position = new Vector3(-400, 0, 0);
            zone.max_objects = 9;
            zone.spawn_radius = 10;
            zone.layer_mask = 1 << GameScene.GroundLayer;
            zone.allowed_objects_keys = new[] { "Snake" };
        });
        // Over 10 seconds the bot controller is expected to spawn 5 to 8 NPCs, none of them owls,
        // with the passive ones 19 to 51 units from the player and all at height 0.
        Host.Run(10);
        var spawned = scene.bots.GetSpawnedObjects();
        Assert.InRange(spawned.Count, 5, 8);
        Assert.DoesNotContain(spawned, n => n.npc_type == NPCType.Owl);
        Assert.All(spawned.Where(n => !n.agressive), n => Assert.InRange(Vector3.Distance(n.position, Player.position), 19, 51));
        Assert.All(spawned, n => Assert.Equal(0, n.position.y, 3));

        // Moving the player to the zone leaves at most one of the earlier bots, and any that
        // remains is again 19 to 51 units away.
        Player.transform.position = new Vector3(-400, 0.5f, 0);
        Host.Run(1);
        Assert.InRange(scene.bots.GetSpawnedObjects().Count, 0, 1);
        Assert.All(scene.bots.GetSpawnedObjects(), n => Assert.InRange(Vector3.Distance(n.position, Player.position), 19, 51));
        SpawnZone zone = GameObject.Find("Zone").GetComponent<SpawnZone>();
        // Entering the zone fills all 9 snakes at full HP inside its radius; leaving it empties
        // the pool's Snake group, where GetComponentsInChildren finds only active objects.
        Touch(zone, Player);
        var snakes = scene.pull.transform.Find("Snake").GetComponentsInChildren<NPCBehaviour>();
        Assert.Equal(9, snakes.Count(n => Vector3.Distance(n.position, zone.transform.position) <= 10));
        Assert.All(snakes, n => Assert.Equal(n.max_hp, n.HP));
        Touch(zone, Player, "OnTriggerExit");
        Assert.Empty(scene.pull.transform.Find("Snake").GetComponentsInChildren<NPCBehaviour>());
    }

    [Fact]
    public void Job12_Missions()
    {
        Load();
        Transform target = scene.task.Current_task.point;
        // The first fox kill makes 1/2, moves the target to another fox and shows the guide arrow.
        target.GetComponent<NPCBehaviour>().TakeDamage(100);
        Assert.Equal("Completed: 1/2", scene.task.task_box.progress.text);
        Assert.NotSame(target, scene.task.Current_task.point);
        Assert.True(scene.task.arrow.gameObject.activeSelf);
        // TaskAuxScript gets two positions; mission 1 points at the old target with radius 5 and
        // must show its arrow.
        TaskAuxScript aux = GameScene.Trigger<TaskAuxScript>("Aux", null, 1);
        aux.arrow = new GameObject("AuxArrow").transform;
        aux.positions = new[] { aux.transform, target };
        aux.radiuses = new float[] { 0, 5 };
        aux.SetMission(0);
        aux.SetMission(1);
        Assert.True(aux.arrow.gameObject.activeSelf);

        // The second kill completes the mission: 100 gold, the win screen with time paused, and
        // the event sound.
        scene.task.Current_task.point.GetComponent<NPCBehaviour>().TakeDamage(100);
        Assert.Equal(100, StaticData.GoldCurrent);
        Assert.True(MainConroller.Instance.win_screen.gameObject.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Sounder.Instance.IsPlaying("event"));
        // AE_ShowMoney starts the counter, which reads 100 after 1.1 seconds; the mission level
        // and the saved highest level both move to 2.
        MainConroller.Instance.win_screen.SendMessage("AE_ShowMoney");
        Host.Run(1.1f);
        Assert.Equal("100", MainConroller.Instance.win_screen.money.text);
        Assert.Equal(2, StaticData.MissionLevel);
        Assert.Equal(2, PlayerPrefs.GetInt("HigestLevel"));
        PlayerController winner = Player;
        // Continue replaces the player, so the old reference compares equal to null, and mission 2
        // starts with time running.
        Host.Click(scene.winContinue);
        Host.Run(0.1f);
        Assert.True(winner == null);
        Assert.Equal("Eat a fox", scene.task.task_box.task.text);
        Assert.False(MainConroller.Instance.win_screen.gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Job13_MissionJump()
    {
        Load();
        // M opens the level field; typing 3 and pressing Return jumps to mission 3 and closes the
        // field.
        Host.Press(KeyCode.M);
        Host.Run(Host.frameTime);
        Assert.True(scene.task.lvlFiled.gameObject.activeSelf);
        scene.task.lvlFiled.text = "3";
        Host.Press(KeyCode.Return);
        Host.Run(Host.frameTime);
        Assert.Equal(3, StaticData.MissionLevel);
        Assert.False(scene.task.lvlFiled.gameObject.activeSelf);
        Assert.Equal("Follow the guide to the nest", scene.task.task_box.task.text);
        GameObject guide = GameObject.Find("Guide");
        Assert.True(guide.activeSelf);

        // Teleporting puts the player at (100, 0, 142), 40 units along z from the guide at (100,
        // 0, 182); entering the task trigger is then expected to bring gold to 300.
        scene.task.TelepotFromMissionTarget();
        Assert.Equal(new Vector3(100, 0, 142), Player.position);
        Assert.Equal(new Vector3(100, 0, 182), guide.GetComponentInChildren<NPCBehaviour>().position);
        Touch(scene.task, Player);
        Assert.Equal(300, StaticData.GoldCurrent);
    }
}
