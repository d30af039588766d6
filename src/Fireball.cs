/*
 * Drives a projectile that Cast places at the caster, offsets by start_local_pos and aims. It
 * flies forward at speed units per second until TTL runs out or it hits, and then Hide destroys or
 * deactivates it. The targeted overload only hits its target and damages the player; the
 * untargeted one only hits NPCs.
 */
using UnityEngine;

public class Fireball : MonoBehaviour {
	public Vector3 start_local_pos;
	Transform target;
	public int damage;
	public float speed;
	public float TTL;
	float life_time;
	public bool destroy = true;
	public string fireSound = "fireball";

	public void Cast(Transform targ, Transform caster)
	{
		gameObject.SetActive(true);
		transform.position = caster.position;
		target = targ;
		transform.Translate(start_local_pos);
		transform.LookAt(target);
		life_time = 0;
	}
	/// <summary>
	/// This overload clears target; with no target, OnTriggerEnter damages the NPC hit.
	/// </summary>
	public void Cast(Transform caster, int damage)
	{
		this.damage = damage;
		target = null;
		gameObject.SetActive(true);
		transform.position = caster.position;
		transform.rotation = caster.rotation;
		transform.Translate(start_local_pos);
		life_time = 0;
	}
	void Update () 
	{
		life_time += Time.deltaTime;
		if(life_time > TTL)
		{
			Hide();
		}
		transform.Translate(0, 0, speed * Time.deltaTime);
	}

	public void Hide()
	{
		if(destroy)
			Destroy(gameObject);
		else
		{
			gameObject.SetActive(false);
			transform.localPosition = start_local_pos;
		}
	}

	void OnTriggerEnter(Collider trigger)
	{
		if(trigger.gameObject.layer == 23)
		{
			Hide();
			return;
		}
		var npc = trigger.GetComponent<NPCBehaviour>();
		// With a target, only the target's collider passes; with none, only colliders carrying
		// NPCBehaviour pass.
		if(trigger.transform != target && (target != null || npc == null))
			return;
		
		Sounder.Instance.Play(fireSound);

		if(npc != null)
		{
			npc.TakeDamage(damage);
		}
		else
		{
			MainConroller.Instance.player.TakeDamege(damage, null);
		}
		Invoke("Hide", .3f);
	}
}
