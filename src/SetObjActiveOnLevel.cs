/*
 * Uses StaticData.MissionLevel as an index into two arrays, enabling one object and disabling
 * another for the current mission. Both arrays need an entry, which may be null, at every mission
 * level used. Init first switches off every other entry of setActiveObj, so it can run again after
 * the mission level changes.
 */
using UnityEngine;

public class SetObjActiveOnLevel : MonoBehaviour {

    public GameObject[] setActiveObj;
    public GameObject[] setInactiveObj;

    void Start()
    {
        if(setActiveObj[StaticData.MissionLevel] != null)
        {
            setActiveObj[StaticData.MissionLevel].SetActive(true);
        }

        if(setInactiveObj[StaticData.MissionLevel] != null)
        {
            setInactiveObj[StaticData.MissionLevel].SetActive(false);
        }
    }

    public void Init()
    {

        foreach(GameObject o in setActiveObj) {
            if (o)
                o.SetActive(false);
        }

        if (setActiveObj[StaticData.MissionLevel] != null)
        {
            setActiveObj[StaticData.MissionLevel].SetActive(true);
        }

        if (setInactiveObj[StaticData.MissionLevel] != null)
        {
            setInactiveObj[StaticData.MissionLevel].SetActive(false);
        }
    }
	
	public void TeleportFollowNPC(){
		var npc = setActiveObj[StaticData.MissionLevel].GetComponentInChildren<NPCBehaviour>();
		
		var transf = npc.transform;
		
		Vector3 offset = Vector3.zero;
		
		Task task = MainConroller.Instance.task_controller.Current_task;
		
		// With a task radius of 3, the NPC lands 6 units along world z from the player and turns
		// to face the player.
		offset.z = 2 * task.radius;
		
		transf.position = PlayerController.Instance.transform.position + offset;
		transf.LookAt(PlayerController.Instance.transform.position);
	}
}
