/*
 * Respawns the listed NPCs at their starting spots, and shows parent only while a Player-tagged
 * collider is inside this trigger. Awake records each NPC's position and subscribes to its
 * OnDeath. A death queues a RespawnNode, and Update adds the frame time to every queued node. Once
 * a node's time passes respawn_time, its OnComplete removes it, calls Init on the NPC and puts the
 * NPC back at its recorded position, found by its index in wizards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WizardsSpawn : MonoBehaviour
{
	private void Awake()
	{
		this.resp_list = new List<RespawnNode>();
		this.positions = new Vector3[this.wizards.Length];
		for (int i = 0; i < this.wizards.Length; i++)
		{
			this.positions[i] = this.wizards[i].transform.position;
			this.wizards[i].OnDeath += this.WizardDie;
		}
	}

	private void WizardDie(NPCBehaviour wizard)
	{
		RespawnNode respawnNode = new RespawnNode();
		respawnNode.obj = wizard;
		respawnNode.max_time = this.respawn_time;
		respawnNode.Time = 0f;
		respawnNode.OnComplete += this.Respawn;
		this.resp_list.Add(respawnNode);
	}

	private void Respawn(RespawnNode obj)
	{
		this.resp_list.Remove(obj);
		obj.obj.Init();
		obj.obj.transform.position = this.positions[Array.IndexOf(this.wizards, obj.obj)];
	}

	private void Update()
	{
		if (this.resp_list.Count == 0)
		{
			return;
		}
		for (int i = 0; i < this.resp_list.Count; i++)
		{
			this.resp_list[i].Time += Time.deltaTime;
		}
	}

	private void OnTriggerEnter(Collider trigger)
	{
		if (trigger.tag != "Player")
		{
			return;
		}
		this.parent.SetActive(true);
	}

	private void OnTriggerExit(Collider trigger)
	{
		if (trigger.tag != "Player")
		{
			return;
		}
		this.parent.SetActive(false);
	}

	public NPCBehaviour[] wizards;

	public float respawn_time;

	public GameObject parent;

	private Vector3[] positions;

	private List<RespawnNode> resp_list;

	private class RespawnNode
	{
		public event Action<RespawnNode> OnComplete;

		public float Time
		{
			get
			{
				return this.time;
			}
			set
			{
				this.time = value;
				// The check is strictly greater, so with a respawn_time of 3 the node completes on
				// the first frame where the summed time passes 3. Respawn then drops the node, so
				// it gets no further ticks.
				if (this.time > this.max_time)
				{
					this.OnComplete(this);
				}
			}
		}

		public NPCBehaviour obj;

		public float max_time;

		private float time;
	}
}
