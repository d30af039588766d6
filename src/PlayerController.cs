/*
 * Drives the player bird. Init wires a stat model to four UI indicators, hooks two proximity
 * searchers and starts three coroutines that drain energy, hunger and water over time. Update
 * reads the joystick and turns the body, while FixedUpdate moves it forward or back, scaled by
 * remaining energy, and coasts on a shared inertia vector once input stops. The searchers fill two
 * lists of nearby interactables, which feed the eat, ally, tail attack, grab and fireball actions
 * and toggle their buttons. Init must run before anything else, since it sets the static instance,
 * Rigidbody, lists and stats that the other methods read.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using VeldeLia.Sound;
using VeldeLia.Sound.Base;
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : Mono3DBehaviour
{
    /// <summary>
    /// Set only in Init, not in Awake, so Instance and the default GroundStateChanged handler see
    /// null until Init has run.
    /// </summary>
    static private PlayerController instance;
    public static PlayerController Instance
    {
        get { return instance; }
    }

    //--------------------------Variables--------------------------//

    [Header("Stats")]
    public float normal_energy_consume_time = 1;
    /// <summary>
    /// Seconds between single energy refill steps while motionSpeed is zero.
    /// </summary>
    public float energy_refill_time = .1f;
    /// <summary>
    /// Read once when cr_HungerConsume starts, because the WaitForSeconds is built once; later
    /// changes have no effect on a running coroutine.
    /// </summary>
    public float hunger_consume_time = 2;
    /// <summary>
    /// Read once when cr_WaterConsume starts, like hunger_consume_time.
    /// </summary>
    public float water_consume_time = 5;
    /// <summary>
    /// Health lost on each hunger or water tick while that stat sits at zero; both coroutines use
    /// it.
    /// </summary>
    public int out_of_food_damage = 5;
    public int damage = 5;
    public float ally_info_popup_delay = 15;
    /// <summary>
    /// cr_FireballAttackCD swaps this to fireball_multipler for dash_time seconds and then puts
    /// back the value it had before.
    /// </summary>
    float speed_multipler = 1;
    [Header("Motion")]
    public float base_speed;
    public float back_speed;
    public float rotation_speed;
    public float jump_speed;
    /// <summary>
    /// Units per second by which forward inertia shrinks toward zero in CalculateMotionInertia.
    /// </summary>
    public float maxVelocityChange;
    /// <summary>
    /// Applied once per physics step, scaled by Time.fixedDeltaTime.
    /// </summary>
    public float inertiaCoefficient;
    /// <summary>
    /// Applied per frame in CalculateRotationInertia, scaled by Time.deltaTime.
    /// </summary>
    public float inertiaRotationCoefficient;
    /// <summary>
    /// Its Value is added as vertical translation on every physics step, in air and on ground.
    /// </summary>
    public HeightSlider playerHeight;

    [Header("Aux Objects")]
    public Transform jump_target;
    /// <summary>
    /// Fills linked_ojects, which Eat, AddAlly, Grab and AttackTail read.
    /// </summary>
    public InterractableSercher inter_serch;
    /// <summary>
    /// Fills linkedEnemies_objects, which InstantiateFireball reads for its target.
    /// </summary>
    public InterractableSercher enemy_inter_serch;
    public Camera camera;
    public Animator anim;
    public DamagePopup damage_popup;

    public Transform allyTarget;
    /// <summary>
    /// A grabbed enemy is moved to this transform and parented under it until released.
    /// </summary>
    public Transform GrapTarget;

    [Header("Model")]
    public EnumNameModelBirds AciveModelBirds;
    /// <summary>
    /// SetModel activates the entry whose NameModelBirds matches and deactivates every other one.
    /// </summary>
    public List<ModelBird> modelBirds;

    [Header("UI")]
    public Image btn_eat_image;
    public Image btn_ally_image;
    public Indicator hp_indicator;
    public Indicator enrg_indicator;
    public Indicator hunger_indicator;
    public Indicator water_indicator;
    /// <summary>
    /// Each of the three cooldown buttons is initialised in Init with its matching cooldown field.
    /// </summary>
    public CD_Button jump_button;
    public CD_Button attack_button;
    public CD_Button dash_button;
    public Sprite drink_spr;
    public Sprite eat_spr;
    public Sprite ally_spr;
    public Sprite baby_spr;

    [Header("Abilites")]
    public float jump_cd;
    public float attack_cd;
    public float dash_cd;
    public float dash_time;
    public float fireball_multipler;

    /// <summary>
    /// Energy subtracted per action; Grab also charges jump_energy_price.
    /// </summary>
    public int dash_energy_price;
    public int fireballAttack_energy_price;
    public int attack_energy_price;
    public int jump_energy_price;


    public GameObject fireballPrefab;
    /// <summary>
    /// Passed to the fireball only when it is cast without a target.
    /// </summary>
    public int fireballDamage; 

    




    [Header("Sounds")]
    public AudioSource playerMotionAudioSource;
    [Header("Sounds")]
    public AudioSource playerAirMotionAudioSource;

    [SerializeField] public AudioClip attack_snd;
    [SerializeField] public AudioClip eat_snd;
    [SerializeField] public AudioClip drink_snd;
    [SerializeField] public AudioClip jump_snd;

    /// <summary>
    /// Raised with the enemy after AttackTail finds one, and by TakeDamege with the sender when one
    /// is given.
    /// </summary>
    public event System.Action<NPCBehaviour> OnAttackEnemy;

    /// <summary>
    /// x feeds Rotation in Update and y feeds translation in FixedUpdate.
    /// </summary>
    private Vector2 joystic_value;
    /// <summary>
    /// Per-step translation set by FixedUpdate; zero while idle, which switches cr_EnergyConsume
    /// from draining to refilling.
    /// </summary>
    private float motionSpeed;
    private Transform trans;
    /// <summary>
    /// Set by Jump and cleared by the next collision, so a second jump is refused until the body
    /// touches something.
    /// </summary>
    private bool jumping;
    bool grabing;
    private Rigidbody rb;
    /// <summary>
    /// Each interactable is held at most once; the enter handler checks Contains before adding.
    /// </summary>
    private List<IInterractable> linked_ojects;
    private List<IInterractable> linkedEnemies_objects;
    private Dictionary<StatType, Indicator> indicators;
    private PlayerStats stats;
    /// <summary>
    /// x is the last rotation step and y the last forward step; each decays toward zero so turning
    /// in air and forward motion coast after input stops.
    /// </summary>
    Vector2 inertia;
    [SerializeField]
    private bool isGrounded;
    
    [Header("Task")]
    [SerializeField]
    public TaskController taskController;

    /// <summary>
    /// Disables the jump button while grounded and enables it in the air; it reaches the button
    /// through the static instance, so it needs Init to have run.
    /// </summary>
    public System.Action<bool> GroundStateChanged = (bool s) =>
    {
        instance.jump_button.button.interactable = !s;
    };

    /// <summary>
    /// Only the setter raises GroundStateChanged, and it does so on every assignment even when the
    /// value is unchanged; writing isGrounded directly raises nothing.
    /// </summary>
    public bool IsGrounded
    {
        get
        {
            return isGrounded;
        }
        set
        {
            isGrounded = value;
            if (GroundStateChanged != null)
            {
                GroundStateChanged(isGrounded);
            }
        }
    }
    
    private void Awake()
    {
        // GameObject.Find returns null if no object named TaskController exists, and the
        // GetComponent call then throws.
        taskController = GameObject.Find("TaskController").GetComponent<TaskController>();   
            
    }

    //--------------------------Methods--------------------------//
    public void Init()
    {
        instance = this;
        trans = transform;
        rb = GetComponent<Rigidbody>();
        linked_ojects = new List<IInterractable>();
        linkedEnemies_objects = new List<IInterractable>();

        // UpdateIndicator indexes this dictionary by stat type, so a stat type raised through
        // OnValueChanged without an entry here makes the lookup throw.
        indicators = new Dictionary<StatType, Indicator>();

        indicators.Add(StatType.health, hp_indicator);
        indicators.Add(StatType.energy, enrg_indicator);
        indicators.Add(StatType.hunger, hunger_indicator);
        indicators.Add(StatType.water, water_indicator);

        stats = new PlayerStats(StaticData.GetStatValue(StatType.health),
                                StaticData.GetStatValue(StatType.energy),
                                StaticData.GetStatValue(StatType.hunger),
                                StaticData.GetStatValue(StatType.water));
        stats.OnValueChanged += UpdateIndicator;

        // Runs alongside UpdateIndicator on every change and calls Death once health is reported
        // at or below zero.
        stats.OnValueChanged += (StatType t, int val) =>
        {
            if (val <= 0 && t == StatType.health)
            {
                Death();
            }
        };

        inter_serch.Init(Interractable_Enter, Interractable_Exit);
        enemy_inter_serch.Init(InterractableEnemy_Enter, InterractableEnemy_Exit);

        // Started by name, so stopping them with StopCoroutine needs the same strings.
        StartCoroutine("cr_EnergyConsume");
        StartCoroutine("cr_HungerConsume");
        StartCoroutine("cr_WaterConsume");

        jump_button.Init(jump_cd);
        attack_button.Init(attack_cd);
        dash_button.Init(dash_cd);


        // When a cooldown ends, the ground state is raised again so the jump button's interactable
        // flag follows IsGrounded once more.
        attack_button.TimerTimeout += () => { GroundStateChanged.Invoke(IsGrounded); };
        jump_button.TimerTimeout += () => { GroundStateChanged.Invoke(IsGrounded); };

        // A dead NPC with an eatable corpse only shows the eat button if it is already in
        // linked_ojects; EatableFound returns early otherwise.
        MainConroller.Instance.spawn_controller.OnDeath += (NPCBehaviour obj) =>
        {
            if (obj.eatable_corpse)
            {
                EatableFound(obj);
            }
        };
    }
    
    
    
    
    
    
                                                                                    #region FOUND, FOOD, ALLY

    /// <summary>
    /// Shows the eat button only for an enabled Food in linked_ojects; FoodEndless and FoodSingle
    /// get the eat sprite, any other food type the drink sprite.
    /// </summary>
    void EatableFound(IInterractable sender)
    {

        if (!linked_ojects.Contains(sender))
            return;
            
        if (!(sender is Food) || !(sender as Food).enable_to_eat)
            return;

        FoodType type = (sender as Food).TypeOfFood;

        btn_eat_image.sprite = (type == FoodType.FoodEndless || type == FoodType.FoodSingle) ? eat_spr : drink_spr;

        btn_eat_image.gameObject.SetActive(true);
    }

    public Vector3 position
    {
        get { return trans.position; }
    }

    public PlayerStats Stats
    {
        get { return stats; }
    }


    //--------------------------Attack Methods--------------------------//
    public void Jump()
    {
        // No energy check guards the jump; the price is taken even when energy is low.
        if (jumping)
            return;
        stats[StatType.energy] -= jump_energy_price;

        anim.SetTrigger("Jump");

        Sounder.Instance.Play(jump_snd.name);

        // Example: jump_target 2 units up and 3 ahead of the player with jump_speed 4 gives a
        // velocity of (0, 8, 12).
        rb.velocity = (jump_target.position - trans.position) * jump_speed;

        jumping = true;
    }
    public NPCBehaviour GrabEnemy;
    /// <summary>
    /// Toggles on grabing: the first call picks the last enemy in linked_ojects and carries it, the
    /// next call releases it.
    /// </summary>
    public void Grab()
    {
        if (!grabing)
        {
            GrabEnemy = (NPCBehaviour)linked_ojects
                                .FindLast(x => x.interractale_type == InterractableType.Enemy);
            if (GrabEnemy == null)
            {
                return;
            }
            stats[StatType.energy] -= jump_energy_price;
            grabing = true;
            GrabEnemy.TakeGrap();
            // Gravity, both colliders and the NPC script are switched off so the carried enemy
            // rides GrapTarget without physics pushing it away.
            GrabEnemy.gameObject.GetComponent<Rigidbody>().useGravity = false;
            GrabEnemy.gameObject.GetComponent<BoxCollider>().enabled = false;
            GrabEnemy.gameObject.GetComponent<CapsuleCollider>().enabled = false;
            GrabEnemy.enabled = false;
            GrabEnemy.gameObject.transform.position = GrapTarget.gameObject.transform.position;

            GrabEnemy.gameObject.transform.parent = GrapTarget.gameObject.transform;
            
            grabing = true;

            anim.SetTrigger("Jump");
            Sounder.Instance.Play(jump_snd.name);

        }
        else
        {
            // Release path: restores physics and the NPC script, unparents the enemy, and clears
            // Stay before TakeAbsolve.
            if (GrabEnemy == null)
            {
                return;
            }
            GrabEnemy.gameObject.GetComponent<Rigidbody>().useGravity = true;
            GrabEnemy.gameObject.GetComponent<BoxCollider>().enabled = true;
            GrabEnemy.gameObject.GetComponent<CapsuleCollider>().enabled = true;
            GrabEnemy.enabled = true;
            GrabEnemy.gameObject.transform.parent = null;
            GrabEnemy.Stay = false;
            GrabEnemy.enabled = true;
            GrabEnemy.Stay = false;
            GrabEnemy.TakeAbsolve();
            GrabEnemy.gameObject.transform.parent = null;
            grabing = false;
        }
    }
    /// <summary>
    /// Same release as the second branch of Grab, but only while a grab is active; FixedUpdate
    /// calls it once grounded, so landing drops the carried enemy.
    /// </summary>
    public void Exempt()
    {
        if (GrabEnemy == null)
        {
            return;
        }
        if (grabing)
        {
            GrabEnemy.gameObject.GetComponent<Rigidbody>().useGravity = true;
            GrabEnemy.gameObject.GetComponent<BoxCollider>().enabled = true;
            GrabEnemy.gameObject.GetComponent<CapsuleCollider>().enabled = true;
            GrabEnemy.enabled = true;
            GrabEnemy.gameObject.transform.parent = null;
            GrabEnemy.Stay = false;
            GrabEnemy.enabled = true;
            GrabEnemy.Stay = false;
            GrabEnemy.TakeAbsolve();
            GrabEnemy.gameObject.transform.parent = null;
            grabing = false;
        }
    }
    /// <summary>
    /// Energy, animation and sound are spent even when no enemy is in range.
    /// </summary>
    public void AttackTail()
    {
        stats[StatType.energy] -= attack_energy_price;

        NPCBehaviour enemy = (NPCBehaviour)linked_ojects
                                .FindLast(x => x.interractale_type == InterractableType.Enemy);
        
        Debug.Log(enemy);

        anim.SetBool("Attack", true);
        Sounder.Instance.Play(attack_snd.name);

        if (enemy == null)
            return;

        int dmg = damage;

        // From player level 21 a 20% roll doubles the hit: with damage 5 the enemy takes 10.
        if (StaticData.PlayerLevel >= 21 && UnityEngine.Random.value < 0.2f)
        {
            dmg *= 2;
        }

            enemy.TakeDamage(dmg);
        
        
        if (OnAttackEnemy != null) OnAttackEnemy.Invoke(enemy);
       
    }
    #endregion

    /// <summary>
    /// The projectile is spawned 0.5 seconds later by InstantiateFireball, invoked by name, so the
    /// animation can play first.
    /// </summary>
    public void FireballAttack()
    {
        stats[StatType.energy] -= fireballAttack_energy_price;
        anim.SetTrigger("FireballAttack");

        Invoke("InstantiateFireball", 0.5f);
    }

    void InstantiateFireball()
    {
        // Targets the last enemy in linkedEnemies_objects, the enemy searcher's list, not the
        // melee list.
        var target = (NPCBehaviour)linkedEnemies_objects
                .FindLast(x => x.interractale_type == InterractableType.Enemy);
        Sounder.Instance.Play(attack_snd.name);
        var fb = Instantiate(fireballPrefab).GetComponent<Fireball>();

        // With a target the fireball gets the target and caster transforms; without one it gets
        // the caster transform and fireballDamage.
        if (target != null)
            fb.Cast(target.gameObject.transform, transform);

        else fb.Cast(transform, fireballDamage);

        StartCoroutine(cr_FireballAttackCD());
    }

    /// <summary>
    /// Waits dash_time, shared with the dash, before the speed scale goes back.
    /// </summary>
    IEnumerator cr_FireballAttackCD()
    {
        var tmp_speed_mul = speed_multipler;
        speed_multipler = fireball_multipler;

        yield return new WaitForSeconds(dash_time);

        speed_multipler = tmp_speed_mul;
    }

    /// <summary>
    /// Uses the first food in linked_ojects; foods[0] throws on an empty array, so this must only
    /// run while food is in range.
    /// </summary>
    public void Eat()
    {
        IInterractable[] foods = linked_ojects.Where(x => x.interractale_type == InterractableType.Food).ToArray();
        
        Food thrown_food = foods[0] as Food;

        foreach (StatValuePair pair in thrown_food.values)
        {
            stats.AddValue(pair.type, pair.value);
        }
        // Single items are consumed and dropped from the list; endless water is still marked eaten
        // but stays; endless food only plays a sound.
        switch (thrown_food.TypeOfFood)
        {
            case FoodType.WaterSingle:
                thrown_food.Eated();
                linked_ojects.Remove(thrown_food);
                Sounder.Instance.Play(drink_snd.name);
                break;
            case FoodType.WaterEndless:
                thrown_food.Eated();
                Sounder.Instance.Play(drink_snd.name);
                break;
            case FoodType.FoodSingle:
                thrown_food.Eated();
                linked_ojects.Remove(thrown_food);
                if (linkedEnemies_objects.Contains(thrown_food)) linkedEnemies_objects.Remove(thrown_food);
                Sounder.Instance.Play(eat_snd.name);
                break;
            case FoodType.FoodEndless:
                Sounder.Instance.Play(eat_snd.name);
                break;
            default:
                break;
        }
        
        anim.SetTrigger("Event");
        // foods was counted before removal: two nearby foods keep the button visible, while a
        // single one of any type hides it, unless it is endless water (next line).
        btn_eat_image.gameObject.SetActive(foods.Length > 1);

        if (thrown_food.TypeOfFood == FoodType.WaterEndless) btn_eat_image.gameObject.SetActive(true);
    }

    /// <summary>
    /// An ally that is recruited and already bred is ignored; a neutral one shows the recruit
    /// button, a recruited one the breed button; when the level is too low a hint appears at most
    /// once per ally_info_popup_delay seconds.
    /// </summary>
    void AllyFound(Ally ally)
    {
        if (ally.ally && ally.child_flag)
        {
            return;
        }

        if (!ally.ally)
        {
            if (StaticData.ally_info.AllyAllowed)
            {

                btn_ally_image.sprite = ally_spr;

                btn_ally_image.gameObject.SetActive(true);
            }
            else
            {
                if (ally_info_popup_enable)
                {
                    MainConroller.Instance.popup.Show(string.Format("You must be at lest level {0} to get a new ally", StaticData.ally_info.NextAllyLevel));
                    StartCoroutine("cr_AllyPopupInfoTimer");
                }
            }

        }
        else
        {
            if (StaticData.ally_info.ChildAllowed)
            {

                btn_ally_image.sprite = baby_spr;
                btn_ally_image.gameObject.SetActive(true);
            }
            else
            {
                if (ally_info_popup_enable)
                {
                    MainConroller.Instance.popup.Show(string.Format("You must be at lest level {0} to breed", StaticData.ally_info.NextChildLevel));
                    StartCoroutine("cr_AllyPopupInfoTimer");
                }
            }
        }
    }

    public void AddAlly()
    {


        // First throws when no ally is in linked_ojects, so this must only be called while the
        // ally button is shown.
        Ally ally = (Ally)linked_ojects.First(x => x.interractale_type == InterractableType.Ally);


        if (!ally.ally)
        {
            ally.AddToHerd();
            
            StaticData.ally_info.AllyCount++;
        }
        else
        {            
            MakeBaby(ally);
            StaticData.ally_info.ChildCount++;
        }

        btn_ally_image.gameObject.SetActive(false);

    }

    /// <summary>
    /// Marks the parent as bred so AllyFound ignores it afterward, then spawns a copy of its prefab
    /// 5 units along world x from the player, under the parent's parent, at three quarters of the
    /// spawned scale.
    /// </summary>
    public Ally MakeBaby(Ally ally)
    {
        ally.child_flag = true;
        var child = Instantiate(ally.prefab);
        child.transform.position = this.position + Vector3.right * 5;
        child.transform.SetParent(ally.transform.parent);

        child.transform.localScale *= 0.75f;

        child.name = "Child";

        Ally child_ally = child.GetComponent<Ally>();
        child_ally.AddToHerd();

        child_ally.child_flag = true;
        
        return child_ally;
    }
    private void FixedUpdate()
    {

        float translationSpeedZ = joystic_value.y;
        motionSpeed = 0f;

        // Energy fraction scales speed, floored at 0.1: at 30 of 100 energy the bird moves at 30%,
        // at 5 of 100 it still moves at 10%.
        float energy_reduction_impact = (float)stats.GetCurrentValue(StatType.energy) /
                                        stats.GetMaxValue(StatType.energy);

        if (energy_reduction_impact < .1f) energy_reduction_impact = .1f;

        // Without vertical input motionSpeed stays 0 and inertia.y keeps its last value, which
        // AirMotion then uses to coast.
        if (translationSpeedZ > 0)
        {
            motionSpeed = translationSpeedZ * base_speed * Time.fixedDeltaTime
                          * energy_reduction_impact;
            inertia.y = motionSpeed;
        }

        if (translationSpeedZ < 0)
        {
            motionSpeed = translationSpeedZ * back_speed * Time.fixedDeltaTime 
                          * energy_reduction_impact;
            inertia.y = motionSpeed;
        }

        inertia.y = CalculateMotionInertia(inertia.y, inertiaCoefficient);
       
        if (IsGrounded)
        {
            GroundMotion(motionSpeed);
        }
        else
        {
            AirMotion(motionSpeed);
        }
        
        // Runs after the move, so the first grounded step releases a carried enemy.
        if(IsGrounded && grabing)
        {
            Exempt();
        }
    }

    /// <summary>
    /// Moves the value toward zero by fixedDeltaTime times coefficient each step and snaps it to
    /// zero once its magnitude, rounded to two places, is 0.1 or less. Example: 0.5 with
    /// coefficient 2 and a 0.02 s step loses 0.04 per step.
    /// </summary>
    private float CalculateMotionInertia(float inertiaMotion, float coefficient)
    {
        if (System.Math.Abs(System.Math.Round(inertiaMotion,2)) > 0.1)
        {
            
            if (inertiaMotion > 0)
            {
                inertiaMotion -= Time.fixedDeltaTime * coefficient;
            }
            else
            {
                inertiaMotion += Time.fixedDeltaTime * coefficient;
            }
        }
        else
        {
            inertiaMotion = 0;
        }

        return inertiaMotion;
    }
    
    /// <summary>
    /// Передвижение игрока в состоянии прыжка
    /// </summary>
    /// <param name="motionSpeed"></param>
    private void AirMotion(float motionSpeed)
    {
        // With no input the bird coasts on the decaying forward inertia, so an airborne glide
        // continues after the stick is released.
        if (motionSpeed == 0)
        {
            motionSpeed = inertia.y;
        }
        
        // Example: height value 1, base_speed 5, step 0.02 gives 0.2 units up per step.
        var up_down = playerHeight.Value * base_speed * Time.fixedDeltaTime * 2 ;

        trans.Translate(0, up_down, motionSpeed);
        playerMotionAudioSource.mute = true;
        playerAirMotionAudioSource.mute = false;
        // Pitch follows twice the speed ratio, clamped to 0.8–2.0; idle and backward motion both
        // give 0.8.
        playerAirMotionAudioSource.pitch = Mathf.Clamp(motionSpeed / base_speed * 2, 0.80f, 2.00f);
    }

    /// <summary>
    /// Передвижение игрока
    /// </summary>
    /// <param name="motionSpeed"></param>
    private void GroundMotion(float motionSpeed)
    {
        playerMotionAudioSource.mute = false;
        playerAirMotionAudioSource.mute = true;
        
        // Absolute ratio, so backward motion also plays the walk animation.
        anim.SetFloat("Speed", Mathf.Abs(motionSpeed / base_speed));
        
        // Negative ratios from backward motion clamp to 0.65, the same pitch as standing still.
        playerMotionAudioSource.pitch = Mathf.Clamp(motionSpeed / base_speed, 0.65f, 1.00f);

        var up_down = playerHeight.Value * base_speed * Time.fixedDeltaTime * 2;
        trans.Translate(0, up_down ,  motionSpeed);
    }

    /// <summary>
    /// Called from Update, hence Time.deltaTime rather than the fixed step used for forward
    /// inertia.
    /// </summary>
    private void CalculateRotationInertia()
    {
        if (System.Math.Abs(System.Math.Round(inertia.x,2)) > 0.1)
        {
            
            if (inertia.x > 0)
            {
                inertia.x -= Time.deltaTime * inertiaRotationCoefficient;
            }
            else
            {
                inertia.x +=  Time.deltaTime * inertiaRotationCoefficient;
            }
        }
        else
        {
            inertia.x = 0;
        }

    }
    
    private void Rotation()
    {
        float translationSpeedX = joystic_value.x;
        // Stick values up to 0.5 are a dead zone; beyond it 0.2 is taken off, so output starts at
        // 0.3 rather than at zero.
        if (translationSpeedX != 0 && Mathf.Abs(translationSpeedX) > 0.5)
        {
            if (translationSpeedX > 0)
            {
                translationSpeedX -= 0.2f;
            }
            else
            {
                translationSpeedX += 0.2f;
            }
            
            // Example: stick 0.8 becomes 0.6; with rotation_speed 90 and a 0.02 s frame the bird
            // turns 90 × 0.6 / 3 × 0.02 = 0.36 degrees.
            float rotation = rotation_speed * translationSpeedX / 3 * Time.deltaTime;
            inertia.x = rotation;
            
            trans.Rotate(0, rotation, 0);
        }
        else
        {
            // In the air the last turn step keeps being applied while it decays; on the ground
            // turning stops at once.
            if (!isGrounded)
            {
                trans.Rotate(0, inertia.x, 0);
            }
           
        }
         
        CalculateRotationInertia();
    }


    private void Update()
    {
        joystic_value.Set(UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal"),
                          UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical"));
        Rotation();
        
    }

    /// <summary>
    /// Any collision ends a jump, not only one with the ground.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (!jumping)
        {
            return;
        }
        jumping = false;
    }

    #region INTERRACTABLE

    /// <summary>
    /// Adds to the enemy list; food and allies seen here also raise the same buttons as the melee
    /// searcher.
    /// </summary>
    private void InterractableEnemy_Enter(IInterractable interractable)
    {
        if (!linkedEnemies_objects.Contains(interractable))
            linkedEnemies_objects.Add(interractable);

        if (interractable.interractale_type == InterractableType.Food)
            EatableFound(interractable);
        if (interractable.interractale_type == InterractableType.Ally)
            AllyFound((Ally)interractable);
    }
    /// <summary>
    /// A button hides only when this list holds no more of that type, even if linked_ojects still
    /// does.
    /// </summary>
    private void InterractableEnemy_Exit(IInterractable interractable)
    {
        if (linkedEnemies_objects.Contains(interractable))
            linkedEnemies_objects.Remove(interractable);


        if (interractable.interractale_type == InterractableType.Food)
            if (linkedEnemies_objects.FindAll(x => x.interractale_type == InterractableType.Food).Count == 0)
                btn_eat_image.gameObject.SetActive(false);

        if (interractable.interractale_type == InterractableType.Ally)

            if (linkedEnemies_objects.FindAll(x => x.interractale_type == InterractableType.Ally).Count == 0)
                btn_ally_image.gameObject.SetActive(false);
    }

    private void Interractable_Enter(IInterractable interractable)
    {
        if (!linked_ojects.Contains(interractable))
            linked_ojects.Add(interractable);

        if (interractable.interractale_type == InterractableType.Food)
            EatableFound(interractable);
        if (interractable.interractale_type == InterractableType.Ally)
            AllyFound((Ally)interractable);
    }

    /// <summary>
    /// A button hides only when linked_ojects holds no more of that type, even if the enemy list
    /// still does.
    /// </summary>
    private void Interractable_Exit(IInterractable interractable)
    {
        if (linked_ojects.Contains(interractable))
            linked_ojects.Remove(interractable);


        if (interractable.interractale_type == InterractableType.Food)
            if (linked_ojects.FindAll(x => x.interractale_type == InterractableType.Food).Count == 0)
                btn_eat_image.gameObject.SetActive(false);

        if (interractable.interractale_type == InterractableType.Ally)

            if (linked_ojects.FindAll(x => x.interractale_type == InterractableType.Ally).Count == 0)
                btn_ally_image.gameObject.SetActive(false);
    }

    #endregion

    /// <summary>
    /// Cleared by cr_AllyPopupInfoTimer for ally_info_popup_delay seconds to rate-limit the level
    /// hint.
    /// </summary>
    bool ally_info_popup_enable = true;
    IEnumerator cr_AllyPopupInfoTimer()
    {
        ally_info_popup_enable = false;
        yield return new WaitForSeconds(ally_info_popup_delay);
        ally_info_popup_enable = true;
    }
    #region STATS

    /// <summary>
    /// Indicator value is the stat's fraction of its maximum: 40 of 80 gives 0.5.
    /// </summary>
    void UpdateIndicator(StatType type, int val)
    {
        indicators[type].Value = (float)val / stats.GetMaxValue(type);
    }

    /// <summary>
    /// One timer t is shared by refill and drain and reset only when a step fires, so time built up
    /// while idle carries into moving and back.
    /// </summary>
    IEnumerator cr_EnergyConsume()
    {
        float t = 0;

        System.Action refill = () =>
        {
            if (t > energy_refill_time)
            {
                stats.Incriment(StatType.energy);

                t = 0;
            }
        };
        // motionSpeed is per-step displacement, so the ratio includes fixedDeltaTime: full stick,
        // full energy and a 0.02 s step give 0.02, and with normal_energy_consume_time 1 one point
        // drains every 50 seconds.
        System.Action consume = () =>
        {
            if (t > (normal_energy_consume_time / (Mathf.Abs(motionSpeed) / base_speed)))
            {
                stats.Decriment(StatType.energy);

                t = 0;
            }
        };

        while (true)
        {
            yield return null;
            t += Time.deltaTime;


            if (motionSpeed == 0)
            {
                refill();
            }
            else
            {
                consume();
                
                
            }


        }
    }

    /// <summary>
    /// At zero hunger health drops by out_of_food_damage each tick and the indicator panics;
    /// otherwise hunger drops by one and panic clears.
    /// </summary>
    IEnumerator cr_HungerConsume()
    {
        WaitForSeconds wfs = new WaitForSeconds(hunger_consume_time);

        while (true)
        {
            yield return wfs;
            if (stats.GetCurrentValue(StatType.hunger) == 0)
            {
                stats.AddValue(StatType.health, -out_of_food_damage);

                indicators[StatType.hunger].Panic = true;
            }
            else
            {
                stats.Decriment(StatType.hunger);
                
                indicators[StatType.hunger].Panic = false;
            }
        }
    }

    /// <summary>
    /// Same cycle as hunger, with its own interval and indicator.
    /// </summary>
    IEnumerator cr_WaterConsume()
    {
        WaitForSeconds wfs = new WaitForSeconds(water_consume_time);

        while (true)
        {
            yield return wfs;
            if (stats.GetCurrentValue(StatType.water) == 0)
            {
                stats.AddValue(StatType.health, -out_of_food_damage);

                indicators[StatType.water].Panic = true;
            }
            else
            {
                stats.Decriment(StatType.water);
                
                indicators[StatType.water].Panic = false;
            }
        }
    }

    /// <summary>
    /// Raises the maximum first and then fills the current value to the new maximum.
    /// </summary>
    public void StatIncreased(StatType s_type)
    {
        stats.SetMaxValue(s_type, StaticData.GetStatValue(s_type));

        stats[s_type] = StaticData.GetStatValue(s_type);
    }

    /// <summary>
    /// Death is called here directly when health reaches zero, besides the health handler added in
    /// Init.
    /// </summary>
    public void TakeDamege(int dmg, NPCBehaviour sender = null)
    {
        stats[StatType.health] -= dmg;

        if (stats[StatType.health] <= 0)
            Death();

        if (sender != null && OnAttackEnemy != null)
            OnAttackEnemy(sender);

        damage_popup.Show();
    }

    /// <summary>
    /// Mutes footsteps, shows the lose screen, pauses the game, then calls MIBEVO_Show.
    /// </summary>
    public void Death()
    {
        playerMotionAudioSource.mute = true;
        MainConroller.Instance.lose_screen.SetActive(true);
        MainConroller.Instance.Pause();
        MIBEVO_Show.Instance.ShowNow();
    }

    #endregion

    /// <summary>
    /// The matching model is switched on and every other entry in modelBirds off.
    /// </summary>
    public void SetModel(EnumNameModelBirds setModel)
    {
        Debug.Log(setModel);
        AciveModelBirds = setModel;

        foreach (var model in modelBirds)
        {
            if(model.NameModelBirds == setModel)
            {               
                model.ActiveDeactiveModel(true);
            }
            else
            {                
                model.ActiveDeactiveModel(false);
            }           
        }

    }


}
