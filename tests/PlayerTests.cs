/*
 * Drives the player bird with the same inputs as play and checks what follows. Movement comes from
 * CrossPlatformInputManager axes, HUD buttons from Host.Click, the height slider from its pointer
 * handlers, and contacts from Touch. Tests cover flight, energy, jumping, tail and fireball
 * attacks, grabbing, eating and survival. Each test loads mission 1 unless it sets MissionLevel
 * before Load. Several use GameTest helpers: Spawn takes pooled NPCs, Approach walks an item in
 * until the eat button shows, and GrabTheSnake sets up the catch mission.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class PlayerTests : GameTest
{
    [Fact]
    public void Job02_Fly()
    {
        Load();
        // Full forward for one second covers about 10 units.
        CrossPlatformInputManager.SetAxis("Vertical", 1);
        Host.Run(1);
        Assert.InRange(Player.position.z, 9, 11);

        // With the axis released the bird still drifts on, ending between 10.2 and 11.5.
        CrossPlatformInputManager.SetAxis("Vertical", 0);
        Host.Run(1);
        float glided = Player.position.z;
        Assert.True(glided > 10.2f && glided < 11.5f, "inertia carries the bird on: " + glided);

        CrossPlatformInputManager.SetAxis("Horizontal", 1);
        Host.Run(1);
        // One second of full Horizontal turns the bird by about 32 degrees.
        Assert.InRange(Player.RotY, 31, 33);

        HeightSlider height = Player.playerHeight;
        // While the slider is held at 1, the bird climbs about 20 units in a second. Releasing it
        // snaps the slider back to 0.5.
        height.OnPointerDown(new PointerEventData());
        height.slider.value = 1;
        float y = Player.position.y;
        Host.Run(1);
        Assert.InRange(Player.position.y - y, 19, 21);
        height.OnPointerUp(new PointerEventData());
        Assert.Equal(0.5f, height.slider.value);

        Touch(Player.GetComponentsInChildren<PlayerGroundChecker>()[0], scene.ground.GetComponent<BoxCollider>());
        Assert.True(Player.IsGrounded);
        CrossPlatformInputManager.SetAxis("Vertical", 1);
        Host.Run(0.1f);
        // Once grounded, 0.1 seconds of forward input sets the animator's Speed to 0.02.
        Assert.Equal(0.02f, Player.anim.GetFloat("Speed"), 3);
        // With the ground and a ledge both touched, leaving the ground alone keeps the bird
        // grounded. Only leaving the last surface clears IsGrounded.
        BoxCollider ledge = new GameObject("Ledge") { layer = GameScene.GroundLayer }.AddComponent<BoxCollider>();
        Touch(Player.GetComponentsInChildren<PlayerGroundChecker>()[0], ledge);
        Touch(Player.GetComponentsInChildren<PlayerGroundChecker>()[0], scene.ground.GetComponent<BoxCollider>(), "OnTriggerExit");
        Assert.True(Player.IsGrounded);
        Touch(Player.GetComponentsInChildren<PlayerGroundChecker>()[0], ledge, "OnTriggerExit");
        Assert.False(Player.IsGrounded);
    }

    [Fact]
    public void Job03_Energy()
    {
        Load();
        // The tail attack and the fireball together take 15 energy. The fireball alone costs 10,
        // as Job06 shows. Two seconds bring energy back to 100.
        Host.Click(scene.attack);
        Host.Click(scene.fireball);
        Assert.Equal(85, Stats[StatType.energy]);
        Host.Run(2);
        Assert.Equal(100, Stats[StatType.energy]);

        CrossPlatformInputManager.SetAxis("Vertical", 1);
        // 51 seconds of forward flight take only 1 energy.
        Host.Run(51);
        Assert.Equal(99, Stats[StatType.energy]);

        // At 50 energy the bird covers about 5 units a second, half the speed at full energy. At 0
        // it covers about 1.
        Stats[StatType.energy] = 50;
        float z = Player.position.z;
        Host.Run(1);
        Assert.InRange(Player.position.z - z, 4.5f, 5.5f);
        Stats[StatType.energy] = 0;
        z = Player.position.z;
        Host.Run(1);
        Assert.InRange(Player.position.z - z, 0.9f, 1.1f);
    }

    [Fact]
    public void Job04_Jump()
    {
        Load();
        // A jump costs 5 energy and sets velocity to (0,10,10). A second press right away returns
        // false.
        Assert.True(Host.Click(scene.jump));
        Assert.Equal(95, Stats[StatType.energy]);
        Assert.True(Player.anim.GetBool("Jump"));
        Assert.Equal(new Vector3(0, 10, 10), Player.GetComponent<Rigidbody>().velocity);
        Assert.True(Sounder.Instance.IsPlaying("jump"));
        Assert.False(Host.Click(scene.jump));
        Host.Run(0.5f);
        // The fill is about half way after 0.5 seconds. After 1.1 seconds the button is usable
        // again and its fill is hidden.
        Assert.InRange(Player.jump_button.fill.fillAmount, 0.45f, 0.55f);
        Host.Run(0.6f);
        Assert.True(scene.jump.interactable);
        Assert.False(Player.jump_button.fill.enabled);

        // Jump without ground contact leaves energy at 100. After a collision with the ground,
        // Jump costs 5 again.
        Player.Jump();
        Assert.Equal(100, Stats[StatType.energy]);
        Player.SendMessage("OnCollisionEnter", new Collision(scene.ground.GetComponent<Collider>(), Vector3.zero));
        Player.Jump();
        Assert.Equal(95, Stats[StatType.energy]);
    }

    [Fact]
    public void Job05_TailAttack()
    {
        Load();
        NPCBehaviour fox = Spawn("Fox", Player.position + new Vector3(0, 0, 2));
        Touch(Player.inter_serch, fox);
        Ally friend = scene.allies.allies[0];
        friend.AddToHerd();

        Host.Click(scene.attack);
        // The fox drops from 20 to 15 HP, so its indicator shows 15/20 = 0.75. It panics, the
        // herded ally turns aggressive, and a red "-5" popup appears.
        Assert.Equal(15, fox.HP);
        Assert.Equal(0.75f, fox.indicator.fill.fillAmount);
        Assert.Equal(NPCBehaviour.States.Panic, fox.state);
        Assert.True(friend.anim.GetBool("Agrro"));
        InGamePopup popup = scene.pull.GetComponentsInChildren<InGamePopup>().Single();
        Assert.Equal("-5", popup.label.text);
        Assert.Equal(Color.red, popup.label.color);
        // The ally's Method1 animation event deals the ally's own 5 damage. The popup is gone
        // after 1.1 seconds.
        friend.anim_event.SendMessage("Method1");
        Assert.Equal(10, fox.HP);
        Host.Run(1.1f);
        Assert.False(popup.gameObject.activeSelf);
    }

    [Fact]
    public void Job06_FireballAttack()
    {
        Load();
        NPCBehaviour wolf = Spawn("Wolf", Player.position + new Vector3(0, 0, 10));
        // With the wolf 10 units ahead inside the enemy trigger, the fireball costs 10 energy. It
        // appears within 0.6 seconds, aimed at the wolf.
        Touch(Player.enemy_inter_serch, wolf);
        Host.Click(scene.fireball);
        Assert.Equal(90, Stats[StatType.energy]);
        Host.Run(0.6f);
        GameObject ball = GameObject.Find("PlayerFireball(Clone)");
        Assert.True(Vector3.Dot((wolf.position - ball.transform.position).normalized, ball.transform.forward) > 0.99f);
        Touch(ball.GetComponent<Fireball>(), wolf);
        Assert.Equal(20, wolf.HP);
        Host.Run(0.4f);
        Assert.True(ball == null);

        // With no wolf in range, the ball flies straight ahead and is 30 to 50 units out after 1.5
        // seconds. It leaves the player's health at 100, kills an owl, and is gone within 2.5 more
        // seconds.
        Touch(Player.enemy_inter_serch, wolf, "OnTriggerExit");
        Host.Run(3);
        Host.Click(scene.fireball);
        Host.Run(1.5f);
        ball = GameObject.Find("PlayerFireball(Clone)");
        Assert.InRange(ball.transform.position.z, 30, 50);
        Touch(ball.GetComponent<Fireball>(), Player);
        Assert.Equal(100, Stats[StatType.health]);
        NPCBehaviour owl = Spawn("Owl", ball.transform.position);
        Touch(ball.GetComponent<Fireball>(), owl);
        Assert.True(owl.Dead);
        Host.Run(2.5f);
        Assert.True(ball == null);

        // A ball with destroy off is cast twice. The owl it then touches loses exactly the 5
        // passed to the second Cast.
        Fireball kept = new GameObject("KeptBall").AddComponent<Fireball>();
        kept.destroy = false;
        kept.Cast(wolf.transform, Player.transform);
        kept.Cast(Player.transform, 5);
        Touch(kept, owl = Spawn("Owl", Player.position));
        Assert.Equal(owl.max_hp - 5, owl.HP);
    }

    [Fact]
    public void Job07_GrabAndDrop()
    {
        NPCBehaviour snake = GrabTheSnake();
        // A grabbed snake hangs under GrapTarget with its behaviour disabled, and the task's point
        // becomes the Farm.
        Assert.Same(Player.GrapTarget, snake.transform.parent);
        Assert.False(snake.enabled);
        Assert.Equal("Farm", scene.task.Current_task.point.name);

        // Dropping it in the farm's trigger frees and re-enables it, brings gold to 400 and moves
        // on to mission 5.
        Touch(scene.task, snake.InteractableTrigger);
        Host.Click(scene.grab);
        Assert.Null(snake.transform.parent);
        Assert.True(snake.enabled);
        Assert.Equal(400, StaticData.GoldCurrent);
        Assert.Equal(5, StaticData.MissionLevel);

        Host.Click(scene.winContinue);
        Host.Run(0.1f);
        snake = Spawn("Snake", Player.position + Vector3.forward);
        Touch(Player.inter_serch, snake);
        Host.Click(scene.grab);
        // Landing on the ground drops a carried snake within 0.1 seconds.
        Touch(Player.GetComponentsInChildren<PlayerGroundChecker>()[0], scene.ground.GetComponent<BoxCollider>());
        Host.Run(0.1f);
        Assert.Null(snake.transform.parent);
    }

    [Fact]
    public void Job08_EatAndDrink()
    {
        StaticData.MissionLevel = 2;
        Load();
        Food water = GameObject.Find("LakeWater").GetComponent<Food>();
        Stats[StatType.water] = 50;
        // On mission 2, water shows the eat button with the drink sprite. Drinking raises water
        // from 50 to 80, and leaving the trigger hides the button.
        Approach(water, scene.eat);
        Assert.True(scene.eat.gameObject.activeSelf);
        Assert.Equal("drink", Player.btn_eat_image.sprite.name);
        Host.Click(scene.eat);
        Assert.Equal(80, Stats[StatType.water]);
        Assert.True(Sounder.Instance.IsPlaying("drink"));
        Touch(Player.inter_serch, water, "OnTriggerExit");
        Assert.False(scene.eat.gameObject.activeSelf);
        // The puddle is a single-use quest item with no stat values. Drinking it destroys it and
        // hides the button.
        Food puddle = GameScene.Trigger<Food>("Puddle", null, 1);
        puddle.TypeOfFood = FoodType.WaterSingle;
        puddle.values = new StatValuePair[0];
        puddle.task_keys = new[] { "Water" };
        puddle.gameObject.AddComponent<QuestItem>();
        Host.Run(Host.frameTime);
        Touch(Player.inter_serch, puddle);
        Host.Click(scene.eat);
        Host.Run(Host.frameTime);
        Assert.True(puddle == null);
        Assert.False(scene.eat.gameObject.activeSelf);

        // Breaking a crate does not count toward this mission, so progress stays 0/1.
        Touch(GameObject.Find("Crate1").GetComponent<BreakableObject>(), Player);
        Assert.Equal("Completed: 0/1", scene.task.task_box.progress.text);
        NPCBehaviour fox = scene.task.Current_task.point.GetComponent<NPCBehaviour>();
        // A living fox shows no eat button. Killed, it shows the eat sprite, and eating it raises
        // hunger from 50 to 90 and brings gold to 200.
        Touch(Player.inter_serch, fox);
        Assert.False(scene.eat.gameObject.activeSelf);
        fox.TakeDamage(100);
        Assert.Equal("eat", Player.btn_eat_image.sprite.name);
        Stats[StatType.hunger] = 50;
        Host.Click(scene.eat);
        Assert.Equal(90, Stats[StatType.hunger]);
        Assert.Equal(200, StaticData.GoldCurrent);
        Assert.False(fox.Dead, "the eaten fox went back to the pool and came out again as the next target");

        // On task 5, after touching the task's trigger, one drink counts as 1 of 2.
        scene.task.SetTask(5);
        Touch(scene.task, Player);
        Touch(Player.inter_serch, water);
        Host.Click(scene.eat);
        Assert.Equal("Completed: 1/2", scene.task.task_box.progress.text);
    }

    [Fact]
    public void Job09_Survival()
    {
        Load();
        // After 2.1 seconds hunger has run down from 1 to 0 with no panic sign yet. Two more
        // seconds cost 5 health and show the hunger sign.
        Stats[StatType.hunger] = 1;
        Stats[StatType.water] = 0;
        Host.Run(2.1f);
        Assert.Equal(0, Stats[StatType.hunger]);
        Assert.False(Player.hunger_indicator.panic_sign.activeSelf);
        Host.Run(2);
        Assert.Equal(95, Stats[StatType.health]);
        Assert.True(Player.hunger_indicator.panic_sign.activeSelf);
        Assert.Equal(0.95f, Player.hp_indicator.fill.fillAmount);
        Host.Run(1);
        Assert.Equal(90, Stats[StatType.health]);
        Assert.True(Player.water_indicator.panic_sign.activeSelf);

        Assert.True(Heyzap.HZInterstitialAd.IsAvailable());
        // At 5 health one more second ends the run: the lose screen shows, time stops, and the
        // interstitial ad is no longer available.
        Stats[StatType.health] = 5;
        Host.Run(1);
        Assert.True(MainConroller.Instance.lose_screen.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.False(Heyzap.HZInterstitialAd.IsAvailable());

        // Trying again restores mission 1's task text, full health and normal time.
        Host.Click(scene.tryAgain);
        Host.Run(0.1f);
        Assert.False(MainConroller.Instance.lose_screen.activeSelf);
        Assert.Equal("Hunt down 2 foxes", scene.task.task_box.task.text);
        Assert.Equal(100, Stats[StatType.health]);
        Assert.Equal(1, Time.timeScale);
    }
}
