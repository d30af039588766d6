/*
 * Shows the first child while a collider named "Player" is inside this trigger and hides it on
 * exit. It matches by name, not by tag, and GetChild(0) throws if there is no child at Start.
 */
using UnityEngine;

public class SetChildActiveOnPlayerTrigger : MonoBehaviour
{
	private void Start()
	{
		this.child = transform.GetChild(0).gameObject;
	}

	private void OnTriggerEnter(Collider trigger)
	{
		if (trigger.name == "Player")
		{
			this.child.SetActive(true);
		}
	}

	private void OnTriggerExit(Collider trigger)
	{
		if (trigger.name == "Player")
		{
			this.child.SetActive(false);
		}
	}

	private GameObject child;
}
