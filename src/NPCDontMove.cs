/*
 * Pins the object to the position recorded at Start whenever the player is at least
 * canMoveWhenPlayerCloserThan away, so the object can move only while the player is near.
 */
using UnityEngine;

public class NPCDontMove : MonoBehaviour
{
	private Vector3 initialPosition;
	public float canMoveWhenPlayerCloserThan = 100;
	
	void Start ()
	{
        initialPosition = gameObject.transform.position;

	}
	
	void Update ()
	{
        if (!PlayerIsNear(canMoveWhenPlayerCloserThan))
        {
            gameObject.transform.position = initialPosition;
        }
    }

    private bool PlayerIsNear(float radius)
    {
        return Vector3.Distance(transform.position, PlayerController.Instance.gameObject.transform.position) < radius ? true : false;
    }
}
