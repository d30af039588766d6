/*
 * At Start, hooks a quest object's Food and NPCBehaviour events to the task controller and to
 * BotController. Eaten items are destroyed unless their food type is WaterEndless.
 */
using UnityEngine;

public class QuestItem : MonoBehaviour
{	
	void Start ()
	{
		var food = GetComponent<Food> ();
        if (food != null)
        {
            food.OnEat += (Food obj) =>
            {
                MainConroller.Instance.task_controller.ItemEated(food);
                if (obj.TypeOfFood != FoodType.WaterEndless)
                {
                    Destroy(gameObject);
                }
            };
        }
        var npc = GetComponent<NPCBehaviour> ();
        if (npc != null)
        {
            npc.Init();

            // On death, the NPC is reported to all three BotController handlers in this order.
            npc.OnDeath += (NPCBehaviour obj) =>
            {
                BotController.Instance.OnNPCDie(npc);
                BotController.Instance.OnNPCAbsolve(npc);
                BotController.Instance.OnNPCGrap(npc);
            };
        }
    }
}
