/*
 * Once a second, compares the squared distance between the player and this object with
 * agrro_range_sqr, and puts the linked NPCBehaviour into battle state or back into simple state.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(NPCBehaviour))]
public class NPCAutoBattleRange : MonoBehaviour {
	///<summary>
	///Area for Agro
	///</summary>
	public float agrro_range_sqr;

	private NPCBehaviour linked_npc;
	private PlayerController player;

	private IEnumerator Start() {

	
		var wfs = new WaitForSeconds(1f);

		linked_npc = GetComponent<NPCBehaviour>();
		player = PlayerController.Instance;

		while(true) {
			yield return wfs;
			// The threshold is squared, so a 10-unit range needs agrro_range_sqr set to 100.
			if( Vector3.SqrMagnitude( player.position - transform.position ) < agrro_range_sqr ) {
				linked_npc.ToBattleState();
			} else {
				linked_npc.ToSimpleState();
			}
		}
	}
}
