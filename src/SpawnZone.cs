/*
 * Fills a trigger zone with pooled NPCs when the player enters, and returns them all to MonoPull
 * when the player leaves. Each spawn picks a random key from allowed_objects_keys and a random
 * point within spawn_radius. It then drops the object onto ground found by raycasting down from
 * _aux_height above the zone.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnZone : MonoBehaviour 
{
	public int max_objects;
	public float respawn_cd;
	public float activate_radius;
	public float spawn_radius;
	
	public LayerMask layer_mask;
	
	public string[] allowed_objects_keys;
	
	private MonoPull pull;
	private List<GameObject> objects_spawned;
	
	private const float _aux_height = 100;
	
	void Start ()
	{
		objects_spawned = new List<GameObject>();
		pull = MonoPull.Instance;
	}

	void OnTriggerEnter (Collider trigger)
	{
		if (trigger.GetComponent <PlayerController>() == null) return;
		
		// Spawns max_objects on every entry, while Clear on exit returns the whole batch before
		// the next entry.
		for (int i = 0; i < max_objects; i++) Spawn();
	}

	void OnTriggerExit (Collider trigger)
	{
		if (trigger.GetComponent<PlayerController>() == null) return;
		
		Clear();
	}

	void Spawn ()
	{
		Vector3 pos = GetRndSpawnPosition();
		
		// Pulled objects must carry an NPCBehaviour, since Init is called on it without a null
		// check.
		GameObject go = pull.Pop(GetRndObject());
		go.transform.position = pos;
		go.GetComponent<NPCBehaviour>().Init();
		objects_spawned.Add(go);
	}

	void Clear ()
	{
		for (int i = 0; i < objects_spawned.Count; i++)
		{
			pull.Return(objects_spawned[i]);
		}
		objects_spawned.Clear();
	}

	Vector3 GetRndSpawnPosition ()
	{
		Vector2 pointInCircle = Random.insideUnitCircle*spawn_radius;
		
		Vector3 point = new Vector3(pointInCircle.x, _aux_height, pointInCircle.y)+transform.position;
		
		RaycastHit hit;
		Ray ray = new Ray(point, -Vector3.up);
		// If no ground is hit within 500 units, the point drops back to the zone's own height.
		if (!Physics.Raycast(ray, out hit, 500, layer_mask))
			return point - Vector3.up * _aux_height;
		
		return hit.point;
	}
	
	string GetRndObject () 
	{
		return allowed_objects_keys[Random.Range(0, allowed_objects_keys.Length)];
	}
	
	[ContextMenu("AttachToGround")]
	public void AttachToGround () 
	{
		RaycastHit hit;
		
		Ray ray = new Ray(transform.position, -Vector3.up);
		Ray ray2 = new Ray(transform.position, Vector3.up);
		
		// This editor helper snaps the zone down to the ground, or up to it if the zone sits below
		// the surface.
		if (Physics.Raycast(ray, out hit, 3000, layer_mask))
		{
			transform.position = hit.point;
		}
		else if (Physics.Raycast(ray2, out hit, 3000, layer_mask))
		{
			transform.position = hit.point;
		}
	}
}
