/*
 * Marks a mission's target zone. SetMission moves a sphere trigger to the mission's position and
 * radius, and correct_zone tracks whether a Player-tagged collider is inside, raising
 * OnZoneReached on entry. A radius of 0 means the mission has no zone, so the trigger and arrow
 * are turned off and correct_zone stays true.
 */
using UnityEngine;

public class TaskAuxScript : MonoBehaviour
{
	public Transform arrow;
	
	public bool correct_zone;
	
	public Transform[] positions;
	public float[] radiuses;
	
	public string[] special_names;
	
	public event System.Action OnZoneReached;
	
	private int ID;
	public void SetMission (int id) 
	{
		ID = id;
		
		if (radiuses[id] == 0)
		{
			GetComponent<SphereCollider>().enabled = false;
			correct_zone = true;
			arrow.gameObject.SetActive(false);
		}
		else
		{
			GetComponent<SphereCollider>().enabled = true;
			transform.position = positions[id].position;
			GetComponent<SphereCollider>().radius = radiuses[id];
			correct_zone = false;
			arrow.gameObject.SetActive(true);
		}
	}
	
	void OnTriggerEnter (Collider col)
	{
		if (col.tag != "Player")
			return;
		
		correct_zone = true;
		
		if (OnZoneReached != null)
			OnZoneReached ();
	}
	void OnTriggerExit (Collider col)
	{
		if (col.tag != "Player")
			return;
		
		correct_zone = false;
	}
	
	Vector3 tmpVect3;
	void Update () 
	{
		if (radiuses[ID] == 0)
		{
			return;
		}
		
		arrow.LookAt(transform);
		
		tmpVect3 = arrow.eulerAngles;
		// After LookAt aims the arrow at the zone, only the pitch is overridden, holding it at a
		// fixed 60 degrees.
		tmpVect3.x = 60;
		
		arrow.eulerAngles = tmpVect3;
	}
	
	public void DebugActivateTask (int id)
	{
		print(string.Format("ID: {0}, Position: {1}, Radius: {2}, Special: {3}", id, radiuses[id] == 0 ? "-" : positions[id].position.ToString() ,radiuses[id] == 0 ? "-":radiuses[id].ToString(), special_names[id]));
		
		GetComponent<SphereCollider>().enabled = true;
		transform.position = positions[id].position;
		GetComponent<SphereCollider>().radius = radiuses[id];
		correct_zone = false;
	}
}
