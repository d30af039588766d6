/*
 * Builds the whole game scene in code, as the editor would hold it. Load passes Build to
 * Host.LoadScene. Build creates the ground, player, missions, spawner, pool templates, allies,
 * menu, tutorial and HUD, then links them all into MainConroller. Static helpers such as New,
 * NewButton, Trigger, Npc, AllyBird and Fireball make objects with their components and inspector
 * values, and every button gets its clicks as persistent listeners. Build's order matters:
 * BuildPlayer runs before BuildMissions, which parents the mission arrow under the player, and
 * BuildMenu runs before BuildTutorial, which reads the menu and upgrades buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game scene as the editor holds it, built in code: its objects, their inspector values and
/// the buttons' wiring. Prefab templates live under the inactive "Prefabs" holder; pool templates
/// are the inactive first child of their MonoPull group.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Layer given to the ground object; the spawner's layer_mask is 1 &lt;&lt; 12 = 4096, a mask
    /// that selects this layer alone.
    /// </summary>
    public const int GroundLayer = 12;

    /// <summary>
    /// References to the built objects, filled by Build and its helpers; Program reads player,
    /// task, bots, tutorial and several buttons from here.
    /// </summary>
    public MainConroller main;
    public PlayerController player;
    public BotController bots;
    public MonoPull pull;
    public TaskController task;
    public AllyController allies;
    public TutorialController tutorial;
    public MenuController menu;
    public UpgradeBox upgrades;
    public StatisticBox statistics;
    public EarnButton earn;
    public Radar radar;
    public GameObject ground;
    /// <summary>
    /// prefabs is the inactive holder for templates such as the baby bird and the player fireball;
    /// hud is the canvas RectTransform that every UI object is created under.
    /// </summary>
    public Transform prefabs, hud;
    /// <summary>
    /// Kept so callers can click the buttons directly; the eat and ally buttons start inactive, and
    /// tryAgain and winContinue sit under screens that start inactive.
    /// </summary>
    public Button jump, attack, fireball, grab, eat, ally, menuButton, upgradesButton, clicker, closeMenu, winContinue, tryAgain;

    /// <summary>Loads the scene; extra builds more objects into it before it wakes.</summary>
    public static GameScene Load(Action<GameScene> extra = null)
    {
        // The scene is returned at once, but its fields stay null until the callback handed to
        // Host.LoadScene runs Build.
        var scene = new GameScene();
        Host.LoadScene(() =>
        {
            scene.Build();
            // extra runs after Build, so it sees every field already set.
            if (extra != null) extra(scene);
        });
        return scene;
    }

    /// <summary>
    /// Filled lazily by Clip on its first call and kept for every later lookup.
    /// </summary>
    static AudioClip[] clips;

    public static AudioClip Clip(string name)
    {
        // Loads every AudioClip from the Resources folder "sound" once.
        if (clips == null) clips = Resources.LoadAll<AudioClip>("sound");
        // First throws InvalidOperationException when no loaded clip has that name, so a missing
        // sound stops Build.
        return clips.First(c => c.name == name);
    }

    /// <summary>A new object holding T, under parent; UI parents give it a RectTransform.</summary>
    public static T New<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        // A RectTransform added to a GameObject replaces its plain Transform; this must happen
        // before SetParent so that UI children get a rect.
        if (parent is RectTransform) go.AddComponent<RectTransform>();
        // worldPositionStays false keeps the child's local position, rotation and scale at their
        // defaults under the new parent.
        if (parent != null) go.transform.SetParent(parent, false);
        // Transform types already exist on every GameObject and cannot be added again, so they are
        // fetched; any other T is added.
        return typeof(Transform).IsAssignableFrom(typeof(T)) ? go.GetComponent<T>() : go.AddComponent<T>();
    }

    public static Button NewButton(string name, Transform parent, params UnityAction[] calls)
    {
        Button button = New<Button>(name, parent);
        // The Image gives the button a graphic; the player later reads it back for the eat and
        // ally buttons.
        button.gameObject.AddComponent<Image>();
        // Each call is added as a persistent listener in the given order, so one click runs all of
        // them; for example, MenuButton pauses through main.Menu and then runs statistics.Show.
        foreach (UnityAction call in calls) button.onClick.AddPersistentListener(call);
        return button;
    }

    public static T Trigger<T>(string name, Transform parent, float radius) where T : Component
    {
        T component = New<T>(name, parent);
        // The sphere is a trigger, so it reports overlaps instead of blocking; for example, the
        // player's Reach gets radius 3 and GroundChecker gets radius 0.5.
        SphereCollider sphere = component.gameObject.AddComponent<SphereCollider>();
        sphere.isTrigger = true;
        sphere.radius = radius;
        return component;
    }

    public static Sprite Blank(string name)
    {
        // A 1×1 texture with a 1×1 rect and its pivot at zero; only the sprite's name tells these
        // sprites apart.
        Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    /// <summary>
    /// Returns the same object, so deactivation can be chained inside an expression, as Build does
    /// for templates and hidden UI.
    /// </summary>
    static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Makes an NPC with its physics, animator, head, interaction trigger and health bar, plus
    /// tuning values shared by every NPC; only key, type, hp and the two flags differ between
    /// calls.
    /// </summary>
    public static T Npc<T>(string key, Transform parent, NPCType type, int hp, bool agressive, bool coward) where T : NPCBehaviour
    {
        T npc = New<T>(key, parent);
        GameObject go = npc.gameObject;
        // Every NPC carries the "Animal" tag.
        go.tag = "Animal";
        go.AddComponent<Rigidbody>();
        go.AddComponent<BoxCollider>();
        go.AddComponent<CapsuleCollider>();
        npc.anim = go.AddComponent<Animator>();
        npc.anim_ref = go.AddComponent<AnimationEventRef>();
        // Head sits 1 unit up and 0.5 units forward of the body.
        npc.head = New<Transform>("Head", go.transform);
        npc.head.localPosition = new Vector3(0, 1, 0.5f);
        npc.InteractableTrigger = Trigger<SphereCollider>("Trigger", go.transform, 2);
        npc.indicator = New<HealthIndicator>("HealthBar", go.transform);
        // bar is the object HealthIndicator switches on and off, and fill is the Image whose
        // fillAmount shows the health.
        npc.indicator.bar = new GameObject("Bar");
        npc.indicator.bar.transform.SetParent(npc.indicator.transform, false);
        npc.indicator.fill = npc.indicator.bar.AddComponent<Image>();
        npc.npc_type = type;
        npc.max_hp = hp;
        npc.agressive = agressive;
        npc.coward = coward;
        // Only aggressive NPCs get a nonzero range: Wolf gets 400, while Fox, Snake and Owl get 0.
        npc.distanceAgressive = agressive ? 400 : 0;
        npc.mobility = 0.5f;
        npc.rotation_speed = 3;
        npc.walk_speed = 2;
        npc.min_state_time = 2;
        npc.max_state_time = 5;
        npc.dash_speed = 6;
        npc.attack_cd = 1;
        npc.attack_range = 3;
        npc.calm_down_distance = 60;
        npc.dead_timer = 10;
        npc.damage = 10;
        npc.attack_snd = "npc_attack";
        npc.hit_snd = "npc_hit";
        npc.die_snd = "npc_die";
        // The NPC's own key, such as "Fox", is the same string the missions use as their task_key.
        npc.task_keys = new[] { key };
        npc.TypeOfFood = FoodType.FoodSingle;
        // Each NPC carries one hunger value of 40.
        npc.values = new[] { new StatValuePair { type = StatType.hunger, value = 40 } };
        return npc;
    }

    public static Ally AllyBird(string name, Transform parent, GameObject prefab)
    {
        // Builds an ally bird with its animator, an animation event reference and a sphere
        // collider of radius 2.
        Ally bird = New<Ally>(name, parent);
        bird.anim = bird.gameObject.AddComponent<Animator>();
        bird.anim_event = bird.gameObject.AddComponent<AnimationEventRef>();
        bird.gameObject.AddComponent<SphereCollider>().radius = 2;
        bird.move_speed = 8;
        bird.damage = 5;
        // These are squared distances: 9 gives an attack range of 3 units, and 100 gives a follow
        // range of 10 units.
        bird.attack_range_sqr = 9;
        bird.follow_range_sqr = 100;
        bird.agrro_time = 5;
        bird.attack_cd = 1;
        // With a null prefab the bird is its own prefab, as the Baby template is; the five allies
        // built in Build all point at that Baby.
        bird.prefab = prefab == null ? bird.gameObject : prefab;
        return bird;
    }

    public static GameObject Fireball(string name, Transform parent, int damage)
    {
        // The fireball is a trigger sphere of radius 1, so it passes through whatever it touches
        // and only reports the overlap.
        Fireball ball = Trigger<Fireball>(name, parent, 1);
        ball.damage = damage;
        ball.speed = 40;
        ball.TTL = 3;
        // Starts 2 units in front of its local origin.
        ball.start_local_pos = new Vector3(0, 0, 2);
        return ball.gameObject;
    }

    static Task Mission(TaskAction action, string key, int count, Transform point, float radius, int reward, EnumNameModelBirds model, string text)
    {
        // A null key gives an empty key array, which the Reach missions use; otherwise there is
        // one key with its count, for example "Fox" with 2 kills.
        var keys = key == null ? new Task.TaskKeyValuePair[0] : new[] { new Task.TaskKeyValuePair { task_key = key, value = count } };
        // The same text fills both the long and the short description.
        return new Task(action, keys, point) { radius = radius, reward = reward, MissionModelBirds = model, description = text, shortDescription = text };
    }

    void Build()
    {
        // Templates placed under this holder stay inactive along with it.
        prefabs = Inactive(new GameObject("Prefabs")).transform;
        // The canvas object's RectTransform becomes hud; it is made before any UI, so New gives
        // every HUD child a RectTransform too.
        hud = New<Canvas>("HUD").gameObject.AddComponent<RectTransform>();
        // main exists before BuildMenu, which wires main.Play and main.Menu into buttons.
        main = New<MainConroller>("MainConroller");
        Sounder sounder = New<Sounder>("Sounder");
        GameObject ads = new GameObject("Ads");
        ads.AddComponent<MIBEVO_Init>();
        ads.AddComponent<MIBEVO_Show>();

        // A 2000×2000 box 1 unit thick, centred at y = -0.5, so its top surface lies at y = 0.
        ground = new GameObject("Ground") { layer = GroundLayer };
        ground.AddComponent<BoxCollider>().size = new Vector3(2000, 1, 2000);
        ground.transform.position = new Vector3(0, -0.5f, 0);

        // BuildMissions puts the arrow under player, so player has to exist first.
        BuildPlayer();
        BuildMissions();

        bots = New<BotController>("Spawner");
        bots.max_spawn_radius = 50;
        bots.min_spawn_radius = 20;
        // Stored squared: 150 * 150 = 22500, meaning 150 units.
        bots.destroy_radius_sqr = 150 * 150;
        bots.max_objects = 8;
        bots.respawn_cd = 1;
        // The mask selects the ground layer only, from the same constant the ground object uses.
        bots.layer_mask = 1 << GroundLayer;
        // These keys name the MonoPull groups "Fox", "Wolf", "Snake" and "Owl" built just below.
        bots.setOfBot = new[] { new BotSet { objectWithAllowedLayer = ground, keys = new[] { "Fox", "Wolf", "Snake", "Owl" } } };

        pull = New<MonoPull>("Pull");
        // The popup group is a Transform under Pull, and its first child is the popup template;
        // InGamePopup returns itself to the group named "Popup".
        InGamePopup popup = New<InGamePopup>("Popup", New<Transform>("Popup", pull.transform));
        popup.label = popup.gameObject.AddComponent<Text>();
        Inactive(popup.gameObject);
        // Each group's only child is an inactive template, as the class summary describes: Fox has
        // 20 hp and is a coward, Wolf 40 hp and aggressive, Snake 10 hp, Owl 20 hp and a coward.
        Inactive(Npc<NPCBehaviour>("Fox", New<Transform>("Fox", pull.transform), NPCType.Fox, 20, false, true).gameObject);
        Inactive(Npc<NPCBehaviour>("Wolf", New<Transform>("Wolf", pull.transform), NPCType.Wolf, 40, true, false).gameObject);
        Inactive(Npc<NPCBehaviour>("Snake", New<Transform>("Snake", pull.transform), NPCType.Snake, 10, false, false).gameObject);
        Inactive(Npc<NPCBehaviour>("Owl", New<Transform>("Owl", pull.transform), NPCType.Owl, 20, false, true).gameObject);

        allies = New<AllyController>("Allies");
        // The Baby template lives under the inactive Prefabs holder and serves as the shared
        // prefab of every ally.
        GameObject baby = AllyBird("Baby", prefabs, null).gameObject;
        // Five allies, numbered Ally1 to Ally5, under the AllyController.
        allies.allies = Enumerable.Range(1, 5).Select(i => AllyBird("Ally" + i, allies.transform, baby)).ToList();
        // Spaced 10 units apart along x at z = 40: index 0 sits at x = 40 and index 4 at x = 80.
        for (int i = 0; i < allies.allies.Count; i++) allies.allies[i].transform.position = new Vector3(40 + 10 * i, 0, 40);

        // BuildTutorial reads menuButton and upgradesButton, which BuildMenu creates, so the menu
        // comes first.
        BuildMenu();
        BuildTutorial();

        radar = New<Radar>("Radar", hud);
        radar.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
        // The radar is given the spawner and the player.
        radar.BotCtrl = bots;
        radar.player = player;

        main.player = player;
        main.task_controller = task;
        main.spawn_controller = bots;
        main.pull = pull;
        main.ally_controller = allies;
        main.tutorial = tutorial;
        main.menu = menu;
        // main shares the task popup created in BuildMissions.
        main.popup = task.popup;
        // The lose screen starts hidden; its TryAgain button reloads the scene through
        // main.Reload.
        main.lose_screen = Inactive(New<Transform>("LoseScreen", hud).gameObject);
        tryAgain = NewButton("TryAgain", main.lose_screen.transform, main.Reload);
        // The win screen gets its money text, animator and Continue button while active, and is
        // deactivated afterwards.
        main.win_screen = New<WinScreen>("WinScreen", hud);
        main.win_screen.money = New<Text>("Money", main.win_screen.transform);
        main.win_screen.anim = main.win_screen.gameObject.AddComponent<Animator>();
        // Continue also calls Reload, so a won mission restarts the scene on the saved
        // MissionLevel.
        winContinue = NewButton("Continue", main.win_screen.transform, main.Reload);
        Inactive(main.win_screen.gameObject);
        main.MCR = New<MobileControlRig>("MobileControls", hud);
        // The stick hint starts hidden; MobileControlRig.ShowStick toggles it.
        main.MCR.stick_hint = Inactive(New<Transform>("StickHint", main.MCR.transform).gameObject);
        // Runs last, so every button already exists; includeInactive true also reaches the hidden
        // eat, ally, menu and screen buttons, and the sound listener comes after each button's own
        // listeners.
        foreach (Button button in hud.GetComponentsInChildren<Button>(true)) button.onClick.AddPersistentListener(sounder.PlayButtonSound);
    }

    void BuildPlayer()
    {
        player = New<PlayerController>("Player");
        GameObject p = player.gameObject;
        p.tag = "Player";
        // Starts half a unit above the ground's top at y = 0.
        p.transform.position = new Vector3(0, 0.5f, 0);
        p.AddComponent<Rigidbody>();
        p.AddComponent<CapsuleCollider>();
        player.anim = p.AddComponent<Animator>();
        player.base_speed = 10;
        player.back_speed = 5;
        player.rotation_speed = 120;
        player.jump_speed = 2;
        player.inertiaCoefficient = 1;
        player.inertiaRotationCoefficient = 1;
        // Local targets: JumpTarget 5 up and 5 ahead, AllyTarget 10 behind, GrapTarget 1 below.
        player.jump_target = New<Transform>("JumpTarget", p.transform);
        player.jump_target.localPosition = new Vector3(0, 5, 5);
        player.allyTarget = New<Transform>("AllyTarget", p.transform);
        player.allyTarget.localPosition = new Vector3(0, 0, -10);
        player.GrapTarget = New<Transform>("GrapTarget", p.transform);
        player.GrapTarget.localPosition = new Vector3(0, -1, 0);
        // Two separate trigger spheres of radius 3, one for interactables and one for enemies;
        // each reports through the callbacks set by InterractableSercher.Init.
        player.inter_serch = Trigger<InterractableSercher>("Reach", p.transform, 3);
        player.enemy_inter_serch = Trigger<InterractableSercher>("EnemyReach", p.transform, 3);
        Trigger<PlayerGroundChecker>("GroundChecker", p.transform, 0.5f);
        player.camera = New<Camera>("Camera", p.transform);
        player.playerMotionAudioSource = New<AudioSource>("MotionSound", p.transform);
        player.playerAirMotionAudioSource = New<AudioSource>("AirMotionSound", p.transform);
        // Each Clip call throws if the named sound is missing from Resources/sound.
        player.attack_snd = Clip("attack");
        player.eat_snd = Clip("eat");
        player.drink_snd = Clip("drink");
        player.jump_snd = Clip("jump");
        player.jump_cd = 1;
        player.attack_cd = 1;
        player.dash_cd = 3;
        player.dash_time = 1;
        player.fireball_multipler = 0.5f;
        player.jump_energy_price = 5;
        player.attack_energy_price = 5;
        player.fireballAttack_energy_price = 10;
        player.fireballDamage = 20;
        // The fireball template sits under the inactive Prefabs holder, and its damage of 20
        // matches fireballDamage.
        player.fireballPrefab = Fireball("PlayerFireball", prefabs, 20);
        player.drink_spr = Blank("drink");
        player.eat_spr = Blank("eat");
        player.ally_spr = Blank("ally");
        player.baby_spr = Blank("baby");
        // One ModelBird for each EnumNameModelBirds value, in enum order, each with a model under
        // the player and two avatars on the HUD; the ally, child and image arrays start empty.
        player.modelBirds = Enum.GetValues(typeof(EnumNameModelBirds)).Cast<EnumNameModelBirds>().Select(bird => new ModelBird
        {
            NameModelBirds = bird,
            Model = New<Transform>("Model" + bird, p.transform).gameObject,
            AvatarModel = New<Transform>("Avatar" + bird, hud).gameObject,
            AvatarModelStatic = New<Transform>("AvatarStatic" + bird, hud).gameObject,
            ImageModelAlly = new GameObject[0],
            ModelChildren = new GameObject[0],
            Allys = new GameObject[0]
        }).ToList();

        player.hp_indicator = Bar("Health");
        player.enrg_indicator = Bar("Energy");
        player.hunger_indicator = Bar("Hunger");
        player.water_indicator = Bar("Water");
        // Each Cooldown button runs its action first and then starts the cooldown.
        player.jump_button = Cooldown("Jump", player.Jump);
        player.attack_button = Cooldown("Attack", player.AttackTail);
        // The dash_button slot holds the Fireball button, which calls FireballAttack; the fireball
        // field below keeps that same button.
        player.dash_button = Cooldown("Fireball", player.FireballAttack);
        jump = player.jump_button.button;
        attack = player.attack_button.button;
        fireball = player.dash_button.button;
        grab = NewButton("Grab", hud, player.Grab);
        eat = NewButton("Eat", hud, player.Eat);
        // The player receives the Images of the eat and ally buttons, and both buttons start
        // hidden.
        player.btn_eat_image = eat.GetComponent<Image>();
        Inactive(eat.gameObject);
        ally = NewButton("AddAlly", hud, player.AddAlly);
        player.btn_ally_image = ally.GetComponent<Image>();
        Inactive(ally.gameObject);
        player.playerHeight = New<HeightSlider>("HeightSlider", hud);
        player.playerHeight.slider = player.playerHeight.gameObject.AddComponent<Slider>();
        // The height slider starts at its midpoint, 0.5.
        player.playerHeight.slider.value = 0.5f;
        player.damage_popup = New<DamagePopup>("DamageFlash", hud);
        player.damage_popup.anim = player.damage_popup.gameObject.AddComponent<Animator>();
        // The damage flash starts hidden.
        Inactive(player.damage_popup.gameObject);
    }

    Indicator Bar(string name)
    {
        Indicator indicator = New<Indicator>(name, hud);
        // fill is the Image whose fillAmount Indicator.Value sets.
        indicator.fill = New<Image>("Fill", indicator.transform);
        // The panic sign starts hidden; Indicator.Panic switches it.
        indicator.panic_sign = Inactive(New<Transform>("Panic", indicator.transform).gameObject);
        return indicator;
    }

    CD_Button Cooldown(string name, UnityAction action)
    {
        Button button = NewButton(name, hud, action);
        CD_Button cd = button.gameObject.AddComponent<CD_Button>();
        cd.button = button;
        cd.fill = New<Image>("Fill", button.transform);
        // The cooldown fill starts disabled.
        cd.fill.enabled = false;
        // Added after the action passed to NewButton, so a click runs the action first and then
        // StartCD; Build later appends the button sound after both.
        button.onClick.AddPersistentListener(cd.StartCD);
        return cd;
    }

    void BuildMissions()
    {
        task = New<TaskController>("TaskController");
        // The controller carries its own trigger sphere.
        task.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        task.popup = New<PopupInfo>("Popup", hud);
        task.popup.label = task.popup.gameObject.AddComponent<Text>();
        task.popup.show_time = 3;
        task.popup.flash_time = 1;
        // The popup starts hidden; main.popup points at this same object.
        Inactive(task.popup.gameObject);
        task.task_box = New<MissionBox>("MissionBox", hud);
        task.task_box.task = New<Text>("Task", task.task_box.transform);
        task.task_box.progress = New<Text>("Progress", task.task_box.transform);
        // The arrow is parented under the player, which is why BuildPlayer has to run first.
        task.arrow = Inactive(New<Transform>("Arrow", player.transform).gameObject).transform;
        task.lvlFiled = New<InputField>("LevelField", hud);
        Inactive(task.lvlFiled.gameObject);
        task.MarkTarget = new GameObject("MarkTarget");
        task.MP = New<MissionPoints>("MissionPoints");
        // Mission points: Nest at (100, 0, 100), Farm at (-150, 0, 50), Lake at (60, 0, -60).
        Transform nest = New<Transform>("Nest", task.MP.transform);
        nest.position = new Vector3(100, 0, 100);
        Transform farm = New<Transform>("Farm", task.MP.transform);
        farm.position = new Vector3(-150, 0, 50);
        Transform lake = New<Transform>("Lake", task.MP.transform);
        lake.position = new Vector3(60, 0, -60);

        // Lake water is a Food at the lake with a 20×20 box, the key "Water", an endless supply
        // and a water value of 30; the "Drink at the lake" mission counts the key twice.
        Food water = New<Food>("LakeWater");
        water.transform.position = lake.position;
        water.gameObject.AddComponent<BoxCollider>().size = new Vector3(20, 1, 20);
        water.gameObject.AddComponent<QuestItem>();
        water.task_keys = new[] { "Water" };
        water.TypeOfFood = FoodType.WaterEndless;
        water.values = new[] { new StatValuePair { type = StatType.water, value = 30 } };
        for (int i = 1; i <= 2; i++)
        {
            // With a null parent, New skips SetParent, so the crates sit at the scene root.
            BreakableObject crate = Trigger<BreakableObject>("Crate" + i, null, 1);
            // Placed 5 units apart east of the farm: Crate1 at (-145, 0, 50) and Crate2 at (-140,
            // 0, 50).
            crate.transform.position = farm.position + new Vector3(5 * i, 0, 0);
            crate.taskKey = "Crate";
            crate.destrucitonForce = 10;
        }

        // Seven missions; a mission's index is the level that SetTask and StaticData.MissionLevel
        // use, and MainConroller caps the level at the last index.
        task.tasks = new List<Task>
        {
            Mission(TaskAction.Reach, null, 0, null, 0, 0, EnumNameModelBirds.Owl, "Fly free"),
            Mission(TaskAction.Kill, "Fox", 2, null, 30, 100, EnumNameModelBirds.Owl, "Hunt down 2 foxes"),
            Mission(TaskAction.Eat, "Fox", 1, null, 30, 200, EnumNameModelBirds.Eagle, "Eat a fox"),
            Mission(TaskAction.Reach, null, 0, nest, 20, 300, EnumNameModelBirds.Eagle, "Follow the guide to the nest"),
            Mission(TaskAction.Catch, "Snake", 1, farm, 40, 400, EnumNameModelBirds.Falcone, "Carry a snake to the farm"),
            Mission(TaskAction.Eat, "Water", 2, lake, 30, 450, EnumNameModelBirds.Raven, "Drink at the lake"),
            Mission(TaskAction.Eat, "Crate", 2, farm, 40, 500, EnumNameModelBirds.Raven, "Smash 2 crates at the farm")
        };

        task.SOAL = New<SetObjActiveOnLevel>("LevelObjects");
        // The guide holder starts inactive and holds a Fox NPC with ConfineBot.
        GameObject guide = Inactive(New<Transform>("Guide", task.SOAL.transform).gameObject);
        Npc<NPCBehaviour>("Fox", guide.transform, NPCType.Fox, 20, false, false).gameObject.AddComponent<ConfineBot>();
        // One slot per mission by index; only slot 3, the nest mission, names an object, the
        // guide.
        task.SOAL.setActiveObj = new GameObject[] { null, null, null, guide, null, null, null };
        // Seven empty slots, one per mission.
        task.SOAL.setInactiveObj = new GameObject[7];
    }

    void BuildMenu()
    {
        menu = New<MenuController>("Menu", hud);
        Transform missions = New<Transform>("Missions", menu.transform);
        // For each bird, in enum order, this adds one mission block to MissionBlock and one choice
        // button that first sets the bird type and then activates its missions.
        foreach (EnumNameModelBirds bird in Enum.GetValues(typeof(EnumNameModelBirds)))
        {
            menu.MissionBlock.Add(New<Transform>("Missions" + bird, missions).gameObject);
            ChaneBirdsBtn choice = NewButton("Bird" + bird, menu.transform).gameObject.AddComponent<ChaneBirdsBtn>();
            choice.TypeBirds = bird;
            choice.menuController = menu;
            choice.MissionBlock = missions.gameObject;
            choice.GetComponent<Button>().onClick.AddPersistentListener(choice.SetTypeBirds);
            choice.GetComponent<Button>().onClick.AddPersistentListener(choice.ActiveMissionTypeBirds);
        }
        // Close hides the menu and then resumes time, undoing the pause from main.Menu.
        closeMenu = NewButton("Close", menu.transform, () => menu.gameObject.SetActive(false), main.Play);

        // upgrades must be set here, because each Upgrade call parents its row under
        // upgrades.transform.
        upgrades = New<UpgradeBox>("Upgrades", menu.transform);
        upgrades.health = Upgrade("Health", StatType.health);
        upgrades.energy = Upgrade("Energy", StatType.energy);
        upgrades.hunger = Upgrade("Hunger", StatType.hunger);
        upgrades.water = Upgrade("Water", StatType.water);
        upgrades.gold = New<Text>("Gold", upgrades.transform);
        // goldGUIText sits on the HUD rather than the menu, and the earn button reuses it as its
        // money text.
        upgrades.goldGUIText = New<Text>("Gold", hud);
        upgrades.crit = New<Image>("Crit", upgrades.transform);
        upgrades.crit_locked = Blank("crit_locked");
        upgrades.crit_unlocked = Blank("crit_unlocked");

        statistics = New<StatisticBox>("Statistics", menu.transform);
        statistics.level = New<Text>("Level", statistics.transform);
        statistics.health = New<Text>("Health", statistics.transform);
        statistics.energy = New<Text>("Energy", statistics.transform);
        statistics.hunger = New<Text>("Hunger", statistics.transform);
        statistics.water = New<Text>("Water", statistics.transform);
        statistics.herd_parent = New<RectTransform>("Herd", statistics.transform);
        // Five hidden herd slots and three hidden breed slots.
        statistics.herd = Enumerable.Range(1, 5).Select(i => Inactive(New<Image>("Ally" + i, statistics.herd_parent).gameObject)).ToArray();
        statistics.breed = Enumerable.Range(1, 3).Select(i => Inactive(New<Image>("Baby" + i, statistics.transform).gameObject)).ToArray();
        statistics.message_herd = New<Text>("NoHerd", statistics.transform);
        statistics.message_breed = New<Text>("NoBabies", statistics.transform);

        earn = NewButton("Earn", menu.transform).gameObject.AddComponent<EarnButton>();
        earn.rewardText = New<Text>("Reward", earn.transform);
        earn.moneyText = upgrades.goldGUIText;
        // The menu starts hidden; main.Menu pauses time and shows it.
        Inactive(menu.gameObject);

        // Both buttons pause and open the menu, then show their own box.
        menuButton = NewButton("MenuButton", hud, main.Menu, statistics.Show);
        upgradesButton = NewButton("UpgradesButton", hud, main.Menu, upgrades.Show);
    }

    UpgradeItem Upgrade(string name, StatType stat)
    {
        UpgradeItem item = New<UpgradeItem>(name, upgrades.transform);
        item.slider = item.gameObject.AddComponent<Slider>();
        item.price_label = New<Text>("Price", item.transform);
        // Each row captures its own stat, so Buy passes that stat's int value to IncreaseStat.
        item.button = NewButton("Buy", item.transform, () => upgrades.IncreaseStat((int)stat)).gameObject;
        return item;
    }

    void BuildTutorial()
    {
        tutorial = New<TutorialController>("Tutorial", hud);
        // Fifteen arrow values: y runs 0, -40, and so on down to -560 at i = 14, always with z =
        // 90.
        tutorial.arrow_values = Enumerable.Range(0, 15).Select(i => new Vector3(0, -40 * i, 90)).ToArray();
        // Two popup positions, 100 units above and 100 units below.
        tutorial.popup_positions = new[] { new Vector2(0, 100), new Vector2(0, -100) };
        tutorial.window = New<RectTransform>("Window", tutorial.transform);
        tutorial.popup = New<RectTransform>("Popup", tutorial.window);
        tutorial.message = New<Text>("Message", tutorial.popup);
        tutorial.arrow = New<RectTransform>("Arrow", tutorial.window);
        // The clicker is stored both in tutorial and in GameScene, so Program can click it.
        clicker = tutorial.clicker = NewButton("Clicker", tutorial.transform, tutorial.OnClick);
        // Reads buttons made in BuildMenu, so BuildMenu must run before this method.
        tutorial.upgrages = upgradesButton.GetComponent<RectTransform>();
        tutorial.whale_menu = new[] { menuButton.GetComponent<RectTransform>() };
        // The tutorial starts hidden; MainConroller.Start shows it while StaticData.Tutorial is
        // false.
        Inactive(tutorial.gameObject);
    }
}
