/*
 * Base behaviour that looks up its Rigidbody and Transform on first access, caches them, and
 * exposes position and rotation axes as separate float properties.
 */
using UnityEngine;

public class Mono3DBehaviour : MonoBehaviour {
	private Rigidbody ch_rigid;
	public Rigidbody rigid { get { if (ch_rigid == null) { ch_rigid = GetComponent<Rigidbody>(); } return ch_rigid; } }

	private Transform ch_trans;
	public Transform trans { get { if (ch_trans == null) { ch_trans = GetComponent<Transform>(); } return ch_trans; } }
	public Vector3 position { get { return trans.position; } set { trans.position = value; } }

	/// <summary>
	/// Each single-axis setter rebuilds the whole vector from the other two axes, because
	/// Transform.position returns a struct copy that can't be edited in place.
	/// </summary>
	public float x {
		get { return position.x; }
		set { position = new Vector3( value, y, z ); }
	}

	public float y {
		get { return position.y; }
		set { position = new Vector3( x, value, z ); }
	}

	public float z {
		get { return position.z; }
		set { position = new Vector3( x, y, value ); }
	}

	/// <summary>
	/// Rotation goes through eulerAngles, which Unity normalizes, so setting -90 reads back as 270.
	/// </summary>
	public float RotX {
		get { return trans.eulerAngles.x; }
		set { trans.eulerAngles = new Vector3( value, RotY, RotZ ); }
	}

	public float RotY {
		get { return trans.eulerAngles.y; }
		set { trans.eulerAngles = new Vector3( RotX, value, RotZ ); }
	}

	public float RotZ {
		get { return trans.eulerAngles.z; }
		set { trans.eulerAngles = new Vector3( RotX, RotY, value ); }
	}
}
