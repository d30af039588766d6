/*
 * Every frame, moves this object to its parent's X and Z while keeping its own Y, and resets its
 * local rotation to the rotation field.
 */
using UnityEngine;

public class iAmYourMarck : MonoBehaviour
{
	private void Start()
	{
		this.pl = transform.parent;
	}

	private void Update()
	{
		transform.position = new Vector3(this.pl.position.x, transform.position.y, this.pl.position.z);
		transform.localEulerAngles = this.rotation;
	}

	public Vector3 rotation;

	private Transform pl;
}
