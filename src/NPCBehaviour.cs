/*
 * NPC that idles, wanders, attacks or flees, takes damage and dies, with a corpse that can become
 * food. Init resets hp and starts two coroutines. cr_StateTimer picks Walk or Idle after a random
 * delay. cr_CheckRange updates the attack-range flag and calms the NPC beyond calm_down_distance.
 * FixedUpdate moves the NPC according to its state. Walk, Idle, Agrro and AttackRange mirror the
 * state into animator booleans. Attack is handed to anim_ref, and each attack triggers the next
 * one after attack_cd through cr_AttackCD.
 */
using UnityEngine;
using System.Collections;

public class NPCBehaviour : Food {
    [Header("General")]
    public bool Stay;		//Stand in the place
    public NPCType npc_type;
    public bool coward;
    public bool agressive;
    public int reward;
    public bool dontDestroy;
    public bool IsQuest;
    public bool isDead;

    [Header("Idle")]
    [Range(0f, 1f)]
    public float mobility;

    public float rotation_speed;
	public float walk_speed;
	public float min_state_time;
	public float max_state_time;

	[Header("Battle")]
	public float dash_speed;
	public float attack_cd;
	public float attack_range;
	public float calm_down_distance;
	public float dead_timer;
	public int damage;
	public int max_hp;
	public float distanceAgressive;

	[Header("Links")]
	public Animator anim;
	public AnimationEventRef anim_ref;
	public HealthIndicator indicator;
	public Transform head;
    public SphereCollider InteractableTrigger;

	[Header("Sounds")]
	public string attack_snd;
	public string hit_snd;
	public string die_snd;

	private PlayerController player;
	private Transform trans;
	private Transform target;
	public States state;
	private float speed;
	private Vector3 direction = Vector3.zero;
	private Quaternion target_rotation;
	private float sqrMagnitudeToPlayer;
	public bool eatable_corpse = true;
	private int hp;

	public enum States { Idle, Walk, Agressive, Panic };
	public event System.Action<NPCBehaviour> OnDeath;
	public event System.Action<NPCBehaviour> OnAbsolve;
	public event System.Action<NPCBehaviour> OnGrap;
	public event System.Action<NPCBehaviour> OnDestroy;

	public int HP { get { return hp; } set { hp = value; } }

    public virtual void Init () {
		// Zero mobility means Random.value < mobility is never true, so the state timer always
		// picks Idle.
		if( Stay ) {
			mobility = 0;
		}

		trans = transform;
		hp = max_hp;
		player = PlayerController.Instance;
		// Loot objects and NPCs without anim_ref stop here with hp set but no coroutines running.
		if( obj_interractable_type == ObjectInterractableType.LOOT ) {
			return;
		}
		if( anim_ref == null ) {
			return;
		}
		anim_ref.Init( new System.Action[] { Attack } );
		if( indicator.isActiveAndEnabled ) {
			indicator.Init();
			indicator.value = 1f;
			indicator.Show();
		}
		// NPCs flagged dead are sent through TakeDamage, so they follow the normal death path.
		if( isDead ) {
			TakeDamage( 1000 );
			return;
		}
		// Stopping everything before restarting by name keeps repeated Init calls from stacking
		// duplicate coroutines.
		StopAllCoroutines();
		StartCoroutine( "cr_StateTimer" );
		StartCoroutine( "cr_CheckRange" );
		SetState( States.Idle );
		Idle = true;
		enable_to_eat = false;

        // Flying species are lifted by a whole number of units from 10 to 29.
        if(npc_type == NPCType.Owl || npc_type == NPCType.Eagle || npc_type == NPCType.Falcone || npc_type == NPCType.Raven || npc_type == NPCType.pigeon)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y + Random.Range(10, 30), transform.position.z); 
        }

    }
		
	private void SetRandomDirection() {
		direction = UnityEngine.Random.onUnitSphere;
		// Zeroing y keeps the random heading horizontal. The Euler step below also strips any
		// pitch from the rotation.
		direction.y = 0;
		target_rotation = Quaternion.LookRotation( direction );
		target_rotation = Quaternion.Euler( 0, target_rotation.eulerAngles.y, 0 );
	}

	private void SimpleMove() {
		// Eases toward target_rotation and then moves along local forward. In Panic, speed is
		// dash_speed and the heading is random, so the NPC flees in a random direction.
		transform.rotation = Quaternion.Slerp( transform.rotation, target_rotation, Time.fixedDeltaTime * rotation_speed );
		float distancePerTime = speed * Time.fixedDeltaTime;
		trans.Translate( 0, 0, distancePerTime );
	}

	private void BattleMove() {
		target_rotation = Quaternion.LookRotation( target.position - transform.position );
		target_rotation = Quaternion.Euler( 0, target_rotation.eulerAngles.y, 0 );
		transform.rotation = Quaternion.Slerp( transform.rotation, target_rotation, Time.fixedDeltaTime * rotation_speed );
		// Clears x and z tilt that the Slerp may leave behind, so the NPC stays upright.
		trans.rotation = Quaternion.Euler( 0, trans.eulerAngles.y, 0 );
		// Inside attack range the NPC keeps turning toward its target but stops moving forward.
		float distancePerTime = AttackRange ? 0 : dash_speed * Time.fixedDeltaTime;
		trans.Translate( 0, 0, distancePerTime );
	}

	void FixedUpdate () {
		if( Dead ) {
			return;
		}
		// The value is squared, so distanceAgressive must be squared too. A value of 25 means 5
		// units.
		sqrMagnitudeToPlayer = (transform.position - player.position).sqrMagnitude;
		anim.SetFloat( "Rnd", UnityEngine.Random.value );
		if( agressive && distanceAgressive > sqrMagnitudeToPlayer ) {
			ToBattleState();
		}
		if( state == States.Agressive ) {
			Stay = false;
			BattleMove();
		} else {
			SimpleMove();
		}
	}

	private IEnumerator cr_StateTimer() {
		yield return new WaitForSeconds( Random.Range( min_state_time, max_state_time ) );
		// The timer fires once. Entering Idle or Walk restarts it, which keeps the cycle going.
		// With mobility 0.3, Walk has a 30% chance.
		SetState( (UnityEngine.Random.value < mobility) ? States.Walk : States.Idle );
	}

	private void SetState( States val ) {
        if(Dead) {
			return;
		}
		state = val;
		switch( val ) {
			case States.Idle:
				Idle = true;
				Agrro = false;
				speed = 0;
				// Stopping and then starting by name restarts the timer instead of running two
				// copies.
				StopCoroutine( "cr_StateTimer" );
				StartCoroutine( "cr_StateTimer" );
				break;
			case States.Walk:
				Walk = true;
				Agrro = false;
				speed = walk_speed;
				SetRandomDirection();
				StopCoroutine( "cr_StateTimer" );
				StartCoroutine( "cr_StateTimer" );
				break;
			case States.Agressive:
				Agrro = true;
				speed = dash_speed;
				target = player.transform;
				StopCoroutine( "cr_StateTimer" );
				break;
			// Panic sets Agrro so cr_CheckRange can still return the NPC to Idle beyond
			// calm_down_distance, while the state timer stays stopped.
			case States.Panic:
				Agrro = true;
				speed = dash_speed;
				SetRandomDirection();
				StopCoroutine( "cr_StateTimer" );
                break;
			default:
				break;
		}
	}

    public void ToBattleState() {
        // Already fighting or fleeing: returning here keeps the current target and direction.
        if (state == States.Panic || state == States.Agressive) {
			return;
		}
		SetState( coward ? States.Panic : States.Agressive );
	}

	public void ToSimpleState() {
		if( state == States.Idle || state == States.Walk ) {
			return;
		}
		SetState( States.Idle );
	}

	public void TakeGrap() {
		if( OnGrap != null ) {
			OnGrap( this );
		}
	}

	public void TakeAbsolve() {
		if( OnAbsolve != null ) {
			OnAbsolve( this );
		}
	}

	public void TakeDamage( int damage ) {
		if( Dead ) {
			return;
		}
		// Hp is clamped between 0 and its current value. With hp 30, a damage of 50 gives 0, and a
		// negative damage can't raise hp.
		hp = Mathf.Clamp( hp - damage, 0, hp );
		// Takes a popup from the pool, shows the damage in red at the head, then shifts it by (2,
		// 1, -4) in the head's local space.
		InGamePopup popup = MonoPull.Instance.Pop( "Popup" ).GetComponent<InGamePopup>();
		popup.Show( head.position, Color.red, "-" + damage.ToString() );
		popup.transform.Translate( 2, 1, -4, head );
		if( Dead ) {
			StopAllCoroutines();
			if( indicator.isActiveAndEnabled ) {
				indicator.value = 0f;
				anim.Play( "Death" );
				indicator.Hide();
			}
			if( eatable_corpse ) {
				enable_to_eat = true;
			}
			if( die_snd != string.Empty ) {
				Sounder.Instance.Play( die_snd );
			}
			if( OnDeath != null ) {
				OnDeath( this );
			}
			// Gravity is switched on at death so the body can fall.
			Rigidbody myRigid = GetComponent<Rigidbody>();
			myRigid.useGravity = true;
			StartCoroutine( "cr_Die" );
		} else {
			if( hit_snd != string.Empty ) {
				Sounder.Instance.Play( hit_snd );
			}
			if( indicator.isActiveAndEnabled ) {
				// The health bar shows a fraction, for example 30/120 gives 0.25.
				indicator.value = (float)hp / max_hp;
			}
			ToBattleState();
		}
	}

	public virtual void Attack() {
		// Each attack starts the cooldown that re-fires the AttackEnable trigger after attack_cd.
		StartCoroutine( "cr_AttackCD" );
		player.TakeDamege( damage, this );
		if( attack_snd != string.Empty ) {
			Sounder.Instance.Play( attack_snd );
		}
	}

	private IEnumerator cr_Die() {
        if (indicator.isActiveAndEnabled)
        {
            indicator.value = 0f;
        }
		anim.Play( "Death" );
		if( indicator.isActiveAndEnabled ) {
			indicator.Hide();
		}
		if( eatable_corpse ) {
			enable_to_eat = true;
		}

		// After dead_timer the NPC only raises OnDestroy. Removing the object is up to the
		// subscribers.
		yield return new WaitForSeconds( dead_timer );
		if( OnDestroy != null ) {
			OnDestroy( this );
		}
	}

	/// <summary>
	/// Dead is derived from hp, so assigning HP directly also changes it.
	/// </summary>
	public bool Dead { get { return hp <= 0; } }
	public float DistanceToPlayer { get { return Vector3.Distance( head.position, PlayerController.Instance.position ); } }

	private IEnumerator cr_CheckRange() {
		WaitForSeconds wfs = new WaitForSeconds( 0.6f );
		while( true ) {
			if( Agrro ) {
				float distance = DistanceToPlayer;
				if( state == States.Agressive ) {
					// The attack-range flag is updated only in Agressive, so Panic leaves it as it
					// was.
					AttackRange = distance < attack_range;
				}
				if( distance > calm_down_distance ) {
					SetState( States.Idle );
				}
			}
			yield return wfs;
		}
	}

	private IEnumerator cr_AttackCD() {
		yield return new WaitForSeconds( attack_cd );
		ActivateAttackTrigger();
	}

	/// <summary>
	/// Walk and Idle share the animator bool "Idle", so Walk is always its inverse.
	/// </summary>
	public bool Walk { get { return !anim.GetBool( "Idle" ); } set { anim.SetBool( "Idle", !value ); } }
	public bool Idle { get { return anim.GetBool( "Idle" ); } set { anim.SetBool( "Idle", value ); } }
	public bool Agrro { get { return anim.GetBool( "Agrro" ); } set { anim.SetBool( "Agrro", value ); } }
	bool AttackRange { get { return anim.GetBool( "AttackRange" ); } set { anim.SetBool( "AttackRange", value ); } }

	private void ActivateAttackTrigger() {
        anim.SetTrigger("AttackEnable");
	}

    /// <summary>
    /// The NPC reports Food once eating is enabled after death with eatable_corpse set, and Enemy
    /// otherwise.
    /// </summary>
    public override InterractableType interractale_type { get { return enable_to_eat ? InterractableType.Food : InterractableType.Enemy; } }
}
