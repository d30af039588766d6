/*
 * Wizard NPC attack: Attack plays attack_snd when it is non-empty, spawns fireballPrefab and casts
 * the Fireball with the player's and this wizard's transforms. After attack_cd seconds it sets the
 * animator's AttackEnable trigger.
 */
using System;
using System.Collections;
using UnityEngine;

public class Wizard : NPCBehaviour
{
	public override void Attack()
	{
		// Started by its string name, so renaming cr_AttackCD would stop the trigger without a
		// compile error.
		StartCoroutine("cr_AttackCD");
		if (this.attack_snd != string.Empty)
		{
			Sounder.Instance.Play(this.attack_snd);
		}
		Fireball fireball = Instantiate(this.fireballPrefab).GetComponent<Fireball>();
		fireball.Cast(MainConroller.Instance.player.transform, transform);
	}

	private IEnumerator cr_AttackCD()
	{
		yield return new WaitForSeconds(this.attack_cd);
		this.ActivateAttackTrigger();
	}

	private void ActivateAttackTrigger()
	{
		this.anim.SetTrigger("AttackEnable");
	}

	public GameObject fireballPrefab;
}
