/*
 * An ally stays pinned to its starting position until AddToHerd tames it. After that it faces and
 * follows the player's allyTarget. While an aggro timer runs, it chases the enemy the player
 * attacked instead. A coroutine checks the distance every 0.1 s and drives the InterractRange
 * animator flag, and FixedUpdate moves the ally while it is out of range. Damage comes from an
 * animation event routed through AnimationEventRef to AE_Attack, which restarts the cooldown;
 * Update fires AttackEnable once the cooldown has run out.
 */
using UnityEngine;
using System.Collections;
using System;

public class Ally : MonoBehaviour, IInterractable
{
    public bool ally, child_flag;

    public float move_speed;
    public int damage;
    /// <summary>
    /// Squared distances, compared directly with SqrMagnitude, so a range of 10 units is stored as
    /// 100.
    /// </summary>
    public float attack_range_sqr, follow_range_sqr;
    public float agrro_time, attack_cd;

    public Animator anim;
    public AnimationEventRef anim_event;
    private float current_attack_cd, current_agrro_time;

    public event Action<Ally> OnTame;

    public GameObject prefab;

    /// <summary>
    /// A non-null enemy is what makes the ally aggressive; CheckAgrroTimer clears it when the timer
    /// runs out.
    /// </summary>
    NPCBehaviour enemy;
    public bool AttackingEnemy { get { return enemy != null; } }

    PlayerController player;
    Transform target;
    bool out_of_range;
    public float rotation_speed = 1;
    Quaternion target_rotation;

    Vector3 initialPosition;

    void Start()
    {
        // Captured once so Update can hold an untamed ally at this spot every frame.
        initialPosition = transform.position;
    }


    private bool isGrounded;
    public bool IsGrounded
    {
        get { return isGrounded; }
        set
        {
            isGrounded = value;
            GroundStateChanged(isGrounded);
        }
    }

    private void GroundStateChanged(bool isGrounded)
    {
        anim.SetBool("IsGrounded", IsGrounded);
    }


    public void AddToHerd()
    {
        ally = true;
        player = PlayerController.Instance;
        // Only the first enemy is kept while aggressive, but every player attack restarts the
        // aggro timer.
        player.OnAttackEnemy += (NPCBehaviour obj) =>
        {
            if (enemy == null) enemy = obj;
            target = enemy.transform;
            anim.SetBool("Agrro", true);
            current_agrro_time = agrro_time;
        };
        // Raised after ally is set to true, so a listener that saves tamed allies already counts
        // this one.
        if (OnTame != null) OnTame(this);

        // Index 0 maps to AnimationEventRef.Method1, so an animation event calling Method1 runs
        // AE_Attack.
        anim_event.Init(
            new Action[]{
                AE_Attack,
            }
        );

        StartCoroutine("cr_CheckRange");
    }

    public void MakeBaby()
    {
        child_flag = true;
    }
    
    void Update()
    {
        if (!ally)
        {
            transform.position = initialPosition;
            return;
        }

        CheckAgrroTimer();
        CheckAttackTimer();

        // Slerp moves a fraction deltaTime*rotation_speed of the remaining angle; at 60 fps with
        // speed 1 that is about 1/60 per frame.
        target_rotation = Quaternion.LookRotation(target.position - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, target_rotation, Time.deltaTime * rotation_speed);
    }

    void CheckAgrroTimer()
    {
        if (current_agrro_time > 0)
        {
            current_agrro_time -= Time.deltaTime;
        }
        else
        {
            // Runs every frame while the timer is at or below zero, so the ally keeps falling back
            // to the player's allyTarget.
            enemy = null;
            target = player.allyTarget.transform;
            anim.SetBool("Agrro", false);
        }
    }

    void CheckAttackTimer()
    {
        if (current_attack_cd > 0)
        {
            current_attack_cd -= Time.deltaTime;
        }
        else
        {
            // Set each frame until an attack lands; the attack animation's event then calls
            // AE_Attack, which reloads the cooldown.
            anim.SetTrigger("AttackEnable");
        }
    }

    void AE_Attack()
    {
        // Animation events can still fire while not aggressive; then no damage is dealt and the
        // cooldown is left as it is.
        if (!AttackingEnemy) return;
        
        enemy.TakeDamage(damage);
        current_attack_cd = attack_cd;
    }



    IEnumerator cr_CheckRange()
    {
        var wfs = new WaitForSeconds(0.1f);
        while(true)
        {
            yield return wfs;
            if (!ally) continue;
            // For example, with follow_range_sqr 100 and a target 12 units away, 144 > 100 gives
            // out of range.
            out_of_range = Vector3.SqrMagnitude(target.position - transform.position) > (AttackingEnemy ? attack_range_sqr : follow_range_sqr);
            anim.SetBool("InterractRange", !out_of_range);
        }
    }

    void FixedUpdate()
    {
        if (target == null) return;

        // Moves forward along local z and up or down along local y by the same step, depending on
        // whether the player (not the target) is higher.
        if (out_of_range)
        {
            if (player.transform.position.y > transform.position.y)
            {
                transform.Translate(0, move_speed * Time.fixedDeltaTime, move_speed * Time.fixedDeltaTime);
            }
            else
            {
                transform.Translate(0, -move_speed * Time.fixedDeltaTime, move_speed * Time.fixedDeltaTime);
            }
        }
    }

    #region IInterractable implementation

    public MonoBehaviour GetMB()
    {
        return this;
    }

    public InterractableType interractale_type
    {
        get { return InterractableType.Ally; }
    }

    #endregion
    
}
