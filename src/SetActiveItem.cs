/*
 * Activates the assigned item when this component starts.
 */
using UnityEngine;

public class SetActiveItem : MonoBehaviour
{
	public GameObject item;
	
	void Start ()
	{
		item.SetActive(true);
	}
}
