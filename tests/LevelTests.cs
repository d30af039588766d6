/*
 * Checks level-bound scripts inside the loaded game scene: a level timer, per-level scenery, a
 * dragon, wizards and their spawn area, circling birds, breakable crates and quest items. Most
 * tests add their objects in Load's callback so they exist before the first frame. Time then moves
 * with Host.Run, buttons are pressed with Host.Click and trigger contacts are faked with Touch.
 * Results are read from the HUD, player stats, StaticData and RenderSettings. Several tests call
 * scene.task.CompleteMission and then press the win screen's continue button, which moves to the
 * next mission level, to see objects react to the level change.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void Job26_TimedLevel()
    {
        Timer timer = null, other = null;
        Load(s =>
        {
            timer = GameScene.New<Timer>("Timer", s.hud);
            // GameTest starts on mission level 1. This timer belongs to that level, and the one
            // for level 2 keeps its text hidden.
            timer.levelNumber = 1;
            timer.seconds = 3;
            timer.timerText = GameScene.New<Text>("Text", timer.transform);
            other = GameScene.New<Timer>("OtherTimer", s.hud);
            other.levelNumber = 2;
            other.timerText = GameScene.New<Text>("Text", other.transform);
        });
        Assert.Equal("3", timer.timerText.text);
        Assert.False(other.timerText.gameObject.activeSelf);
        // 3 - 1.05 leaves 1.95 seconds, shown as "2".
        Host.Run(1.05f);
        Assert.Equal("2", timer.timerText.text);
        // 1.95 + 2 added - 3 run leaves 0.95, shown as "1". With no lose screen yet, the next
        // second runs the timer out.
        timer.AddTime(2);
        Host.Run(3);
        Assert.Equal("1", timer.timerText.text);
        Assert.False(MainConroller.Instance.lose_screen.activeSelf);
        Host.Run(1);
        Assert.True(MainConroller.Instance.lose_screen.activeSelf);

        // Trying again restarts the level, and its timer shows its full 3 seconds again.
        Host.Click(scene.tryAgain);
        Host.Run(0.1f);
        Assert.Equal("3", timer.timerText.text);
        // Winning and continuing moves to level 2. Four seconds there, more than the 3 allowed,
        // bring neither the level-1 timer's text nor the lose screen.
        scene.task.CompleteMission();
        Host.Click(scene.winContinue);
        Host.Run(4);
        Assert.False(timer.timerText.gameObject.activeSelf);
        Assert.False(MainConroller.Instance.lose_screen.activeSelf);
    }

    [Fact]
    public void Job27_LevelScenery()
    {
        // The test starts on level 2 and later moves to level 3, the level that the start
        // position, day time, item and level-3 object are set for.
        StaticData.MissionLevel = 2;
        Light sun = null;
        Material night = new Material(null), day = new Material(null);
        GameObject wrongLevel = null, rightLevel = null, item = null, lamp = null;
        Load(s =>
        {
            wrongLevel = GameScene.New<DestroyIfLevelDoesntMatch>("Level2Only").gameObject;
            wrongLevel.GetComponent<DestroyIfLevelDoesntMatch>().levelNumber = 2;
            rightLevel = GameScene.New<DestroyIfLevelDoesntMatch>("Level3Only").gameObject;
            rightLevel.GetComponent<DestroyIfLevelDoesntMatch>().levelNumber = 3;
            PlayerStartPosition start = GameScene.New<PlayerStartPosition>("Start");
            start.levelNumber = 3;
            start.startPosition = GameScene.New<Transform>("Spot");
            start.startPosition.position = new Vector3(10, 0, 10);
            SetDayTime time = GameScene.New<SetDayTime>("DayTime");
            time.light = sun = GameScene.New<Light>("Sun");
            time.nightSky = night;
            time.daySky = day;
            time.levels = new[] { 3 };
            SetActiveItem shows = GameScene.New<SetActiveItem>("Shows");
            shows.item = item = new GameObject("Item");
            item.SetActive(false);
            lamp = GameScene.Trigger<SetChildActiveOnPlayerTrigger>("Lamp", null, 5).gameObject;
            GameScene.New<Transform>("Light", lamp.transform).gameObject.SetActive(false);
        });
        Host.Run(Host.frameTime);
        // On level 2 the level-3 object compares equal to null (destroyed) and the day sky is set.
        Assert.True(rightLevel == null);
        Assert.Same(day, RenderSettings.skybox);
        Assert.False(scene.task.SOAL.setActiveObj[3].activeSelf);
        scene.task.CompleteMission();
        Host.Click(scene.winContinue);
        // After moving on to level 3 the checks flip: the level-2 object is gone, and the one held
        // in rightLevel is present.
        Host.Run(0.1f);
        Assert.True(wrongLevel == null);
        Assert.False(rightLevel == null);
        Assert.True(scene.task.SOAL.setActiveObj[3].activeSelf);
        // PlayerStartPosition for level 3 places the player on its spot at (10,0,10).
        Assert.Equal(new Vector3(10, 0, 10), Player.position);
        // SetDayTime lists level 3, so there: night sky, fog off and sun intensity 0.25.
        Assert.Same(night, RenderSettings.skybox);
        Assert.False(RenderSettings.fog);
        Assert.Equal(0.25f, sun.intensity);
        Assert.True(item.activeSelf);
        // The lamp's hidden child shows while the player is inside its trigger and hides again on
        // exit.
        Touch(lamp.transform, Player);
        Assert.True(lamp.transform.GetChild(0).gameObject.activeSelf);
        Touch(lamp.transform, Player, "OnTriggerExit");
        Assert.False(lamp.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void Job28_Dragon()
    {
        AirDragon dragon = null;
        Load(s =>
        {
            dragon = GameScene.New<AirDragon>("Dragon");
            dragon.transform.position = new Vector3(0, 50, 50);
            // Two waypoints, each a trigger of radius 5. The dragon starts at (0,50,50), within
            // its attack distance of 200 from the player.
            dragon.way_points = new[] { new Vector3(0, 50, 150), new Vector3(150, 50, 50) }
                .Select((p, i) => { Transform point = GameScene.Trigger<Transform>("Point" + i, null, 5); point.position = p; return point; }).ToList();
            dragon.fireball_prefab = GameScene.Fireball("DragonFireball", s.prefabs, 10);
            dragon.attack_distance = 200;
            dragon.attack_cd = 2;
            dragon.move_speed = 0.5f;
            dragon.rotationSpeed = 2;
        });
        Host.Run(Host.frameTime);
        Assert.True(Sounder.Instance.IsPlaying("dragon_distance"));
        GameObject ball = GameObject.Find("DragonFireball(Clone)");
        // A dot product above 0.99 means the fireball's forward is within about 8 degrees of the
        // line to the player.
        Assert.True(Vector3.Dot((Player.position - ball.transform.position).normalized, ball.transform.forward) > 0.99f);
        Touch(ball.GetComponent<Fireball>(), Player);
        // The prefab was made with 10, and health drops from 100 to 90 on contact.
        Assert.Equal(90, Stats[StatType.health]);

        // Reaching the first point at (0,50,150) sends the dragon toward the second at
        // (150,50,50), so it faces +x. Reaching the second makes it head back toward the first, so
        // forward x turns negative.
        Touch(dragon, dragon.way_points[0]);
        Host.Run(3);
        Assert.True(dragon.transform.forward.x > 0.9f, "heads for the second point");
        Touch(dragon, dragon.way_points[1]);
        Host.Run(3);
        Assert.True(dragon.transform.forward.x < -0.5f, "loops back to the first point");
    }

    [Fact]
    public void Job29_Wizards()
    {
        Wizard wizard = null;
        WizardsSpawn spawn = null;
        Load(s =>
        {
            // The wizard's HP of 30 is checked after the first frame, and its start position of
            // (0,0,20) is where it must come back to after respawning.
            wizard = GameScene.Npc<Wizard>("Wizard", null, NPCType.Wizard, 30, true, false);
            wizard.transform.position = new Vector3(0, 0, 20);
            wizard.gameObject.AddComponent<ConfineBot>();
            wizard.fireballPrefab = GameScene.Fireball("WizardFireball", s.prefabs, 15);
            GameScene.New<WizardAnimEvents>("Model", wizard.transform).obj = wizard;
            spawn = GameScene.Trigger<WizardsSpawn>("WizardArea", null, 50);
            spawn.wizards = new NPCBehaviour[] { wizard };
            spawn.respawn_time = 2;
            spawn.parent = new GameObject("Area");
            spawn.parent.SetActive(false);
        });
        Host.Run(Host.frameTime);
        Assert.Equal(30, wizard.HP);
        // The model's AE_Attack animation event makes the wizard cast. With the prefab made with
        // 15, health goes from 100 to 85.
        wizard.transform.Find("Model").SendMessage("AE_Attack");
        GameObject ball = GameObject.Find("WizardFireball(Clone)");
        Touch(ball.GetComponent<Fireball>(), Player);
        Assert.Equal(85, Stats[StatType.health]);
        Assert.True(Sounder.Instance.IsPlaying("npc_attack"));

        // Entering the spawn area's trigger turns its parent object on, and leaving turns it off.
        Touch(spawn, Player);
        Assert.True(spawn.parent.activeSelf);
        Touch(spawn, Player, "OnTriggerExit");
        Assert.False(spawn.parent.activeSelf);

        // Killed and moved away, the wizard comes back after the 2-second respawn_time. It returns
        // with its full 30 HP at its start position.
        wizard.TakeDamage(100);
        wizard.transform.position = new Vector3(5, 0, 5);
        Host.Run(2.1f);
        Assert.Equal(30, wizard.HP);
        Assert.Equal(new Vector3(0, 0, 20), wizard.transform.position);
    }

    [Fact]
    public void Job30_FlyingBirds()
    {
        FlyingNeutralController flock = null, other = null;
        // Each flock gets a TargetPoint and two spheres, RangeMin and RangeMax, whose radii are
        // the band the bird is checked to stay in, plus a HeightLimits box.
        System.Func<string, Vector3, float, float, FlyingNeutralController> newFlock = (name, position, min, max) =>
        {
            FlyingNeutralController controller = GameScene.New<FlyingNeutralController>(name);
            controller.transform.position = position;
            GameScene.New<Transform>("TargetPoint", controller.transform);
            GameScene.New<SphereCollider>("RangeMin", controller.transform).radius = min;
            GameScene.New<SphereCollider>("RangeMax", controller.transform).radius = max;
            GameScene.New<BoxCollider>("HeightLimits", controller.transform);
            controller.Bird = new GameObject(name + "Bird");
            controller.FlyingDirection = FlyingNeutralController.Direction.Clockwise;
            controller.FlySpeed = 0.5f;
            return controller;
        };
        Host.LoadScene(() =>
        {
            flock = newFlock("Flock", new Vector3(0, 20, 0), 10, 20);
            other = newFlock("Other", new Vector3(100, 0, 0), 25, 40);
        });
        Host.Run(Host.frameTime);
        Transform bird = flock.Bird.transform;
        // The bird's angle around the first flock's centre in the xz plane, in degrees wrapped
        // into [0,360). The flock sits at x and z of 0, so the world origin serves as that centre.
        float angle = Mathf.Repeat(Mathf.Rad2Deg * (float)System.Math.Atan2(bird.position.z, bird.position.x), 360);
        float nearest = 100, farthest = 0;
        // Over 100 frames the bird stays at the flock's height of 20. The other flock's bird stays
        // within 25 to 40, with half a unit of slack.
        for (int i = 0; i < 100; i++)
        {
            Host.Run(Host.frameTime);
            float distance = Vector3.Distance(bird.position, flock.transform.position);
            nearest = System.Math.Min(nearest, distance);
            farthest = System.Math.Max(farthest, distance);
            Assert.Equal(20, bird.position.y, 3);
            Assert.InRange(Vector3.Distance(other.Bird.transform.position, other.transform.position), 24.5f, 40.5f);
        }
        // Distances near both 10 and 20 show the bird covers the whole band, not one circle.
        Assert.InRange(nearest, 9.5f, 10.5f);
        Assert.InRange(farthest, 19.5f, 20.5f);
        // A wrapped change of 260 is the atan2 angle falling by 100 degrees, a clockwise turn seen
        // from above, as set by FlyingDirection.
        float turned = Mathf.Repeat(Mathf.Rad2Deg * (float)System.Math.Atan2(bird.position.z, bird.position.x) - angle, 360);
        Assert.InRange(turned, 259, 261);
    }

    [Fact]
    public void Job31_Breakables()
    {
        // On mission 6 the player first touches the task's trigger. Then the crates count toward
        // the task.
        StaticData.MissionLevel = 6;
        Load();
        Touch(scene.task, Player);
        BreakableObject crate = GameObject.Find("Crate1").GetComponent<BreakableObject>();
        Touch(crate, Player);
        // The broken crate is pushed straight away from the player.
        Assert.True(Vector3.Dot(crate.GetComponent<Rigidbody>().velocity.normalized, (crate.transform.position - Player.position).normalized) > 0.99f);
        Assert.True(Sounder.Instance.IsPlaying("break_wood"));
        Assert.Equal("Completed: 1/2", scene.task.task_box.progress.text);
        // Touching the same crate again does not count it twice. The second crate ends the task,
        // with gold at 500.
        Touch(crate, Player);
        Assert.Equal("Completed: 1/2", scene.task.task_box.progress.text);
        Touch(GameObject.Find("Crate2").GetComponent<BreakableObject>(), Player);
        Assert.Equal(500, StaticData.GoldCurrent);
    }

    [Fact]
    public void Job31_QuestItems()
    {
        // On mission 5, drinking the lake water twice completes the task: 1/2 after the first
        // drink, then gold at 450.
        StaticData.MissionLevel = 5;
        Load();
        Touch(Player.inter_serch, GameObject.Find("LakeWater").GetComponent<Food>());
        Host.Click(scene.eat);
        Assert.Equal("Completed: 1/2", scene.task.task_box.progress.text);
        Host.Click(scene.eat);
        Assert.Equal(450, StaticData.GoldCurrent);

        // Task 1's guide NPC, found under setActiveObj[3], has 20 HP. Killing it leaves the
        // progress at 1/2.
        scene.task.SetTask(1);
        scene.task.SOAL.setActiveObj[3].SetActive(true);
        Host.Run(Host.frameTime);
        NPCBehaviour guide = scene.task.SOAL.setActiveObj[3].GetComponentInChildren<NPCBehaviour>();
        Assert.Equal(20, guide.HP);
        guide.TakeDamage(100);
        Assert.Equal("Completed: 1/2", scene.task.task_box.progress.text);
    }
}
