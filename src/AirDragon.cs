/*
 * Flies the object around a looped list of waypoint transforms and shoots fireballs at the player.
 * A coroutine samples the player distance into attack_range every 0.6 s. Update reads that flag
 * each frame along with the cd cooldown. Entering a waypoint trigger picks the next waypoint and
 * sets the rotation that Update eases toward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AirDragon : MonoBehaviour {
	public List<Transform> way_points;
	public GameObject fireball_prefab;
	//Movement Variables
	public float rotationSpeed;
	public float move_speed;
	//Attack Variables
	public float attack_distance;
	public float attack_cd;
	bool attack_range;
	Transform target;
	float cd;
	Quaternion targetRotation;

	void Start () 
	{
		SetNextWP();
		StartCoroutine("PlayerDistanceChecker");
	}

	IEnumerator PlayerDistanceChecker()
	{
		// Created once and reused in the loop, so attack_range can lag the real distance by up to
		// 0.6 s.
		var wfs = new WaitForSeconds(.6f);
		while(true)
		{
			attack_range = Vector3.Distance(transform.position, MainConroller.Instance.player.transform.position) < attack_distance;
			yield return wfs;
		}
	}

	void Update () 
	{
		transform.Translate(0f, 0f, move_speed);
		//Rotate Slerp
		transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotationSpeed);

		if(attack_range && cd <= 0)
		{
			Sounder.Instance.Play("dragon_distance");
			Attack();
		}
		if(cd > 0)
		{cd -= Time.deltaTime;}
	}

	void Attack()
	{
		cd = attack_cd;
		var fb = Instantiate(fireball_prefab).GetComponent<Fireball>();
		fb.Cast(MainConroller.Instance.player.transform, transform);
	}

	void OnTriggerEnter(Collider trigger)
	{
		if(way_points.Contains(trigger.transform))
		{
			SetNextWP();
		}
	}

	void SetNextWP()
	{
		if(target == null)
			target = way_points[0];
		else
		{
			int id = System.Array.IndexOf(way_points.ToArray(), target);
			// Wraps around: with 3 waypoints and target at index 2, id becomes 0. A target missing
			// from the list gives -1, so also 0.
			id = id + 1 >= way_points.Count ? 0 : id + 1;
			target = way_points[id];
		}
		targetRotation = Quaternion.LookRotation(target.position - transform.position);
		targetRotation = Quaternion.Euler(targetRotation.eulerAngles.x,
											targetRotation.eulerAngles.y, 0);
	}
}
