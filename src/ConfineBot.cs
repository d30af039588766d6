/*
 * Waits until the player first comes within canMoveWhenPlayerCloserThan, then hooks this bot's
 * Food and NPCBehaviour events. The init flag stops that setup from running again on later frames.
 */
using UnityEngine;

public class ConfineBot : MonoBehaviour
{
	private bool init = false;
	public float canMoveWhenPlayerCloserThan = 100;
	
	private void Update ()
	{
		if (PlayerIsNear && !init)
		{
			InitBot ();
		}
	}
	
	private bool PlayerIsNear {
		get {
			return Vector3.Distance (transform.position, PlayerController.Instance.transform.position) < canMoveWhenPlayerCloserThan;
		}
	}
	
	private void InitBot ()
	{
		var food = GetComponent<Food> ();
		if (food != null)
		{
			food.OnEat += (Food obj) => 
			{
				MainConroller.Instance.task_controller.ItemEated(food);
				Destroy (gameObject);
			};
		}
		var npc = GetComponent<NPCBehaviour> ();
		if (npc != null)
		{
			npc.Init ();
			
			npc.OnDeath += (NPCBehaviour obj) => 
			{
				BotController.Instance.OnNPCDie (npc);
			};
		}
		init = true;
	}
}
