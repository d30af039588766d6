/*
 * Defines a serializable mission record: the action to perform, per-key counts still required, an
 * optional target point with a zone radius, texts, a reward and a player model. The controller
 * works on copies made by Copy and counts progress by lowering the pair values until TotalReq
 * reaches zero.
 */
using System;
using UnityEngine;
using System.Linq;

[Serializable]
public class Task {
    public TaskAction action_req;
    /// <summary>
    /// A required key and how many more are still needed; the controller decrements value as
    /// targets are counted.
    /// </summary>
    [Serializable]
    public class TaskKeyValuePair
    {
        public string task_key;
        public int value;

        public TaskKeyValuePair()
        {
            task_key = string.Empty;
            value = 0;
        }

    }
    public TaskKeyValuePair[] task_keys_values;
    public Transform point;
    public float radius;
    public string shortDescription;
    public string description;
    public int reward;
    public EnumNameModelBirds MissionModelBirds;

	public Task (TaskAction NewAction_req, TaskKeyValuePair[] NewTask_keys_values, Transform NewPoint) {
		action_req = NewAction_req;
		task_keys_values = NewTask_keys_values;
		point = NewPoint;
	}

	public Task () {
	}

    /// <summary>
    /// True only when there is a target and a positive radius, e.g. radius 300 with a point set;
    /// the controller then places and sizes its trigger zone.
    /// </summary>
    public bool ZoneReq {
        get {
            return point != null && radius > 0;
        }
    }

    /// <summary>
    /// Makes new key/value pairs so decrements during play leave the template untouched, while
    /// point is shared; literal backslash-n sequences in the description become real line breaks.
    /// </summary>
    public Task Copy () {
        TaskKeyValuePair[] copy_values = task_keys_values.Select(x => new TaskKeyValuePair() { task_key = x.task_key, value = x.value }).ToArray();
        return new Task() 
        { 
            task_keys_values = copy_values, 
            action_req = this.action_req, 
            radius = this.radius, 

            point = this.point, 
            description = this.description.Replace("\\n","\n"),
            shortDescription = this.shortDescription,
            reward = this.reward,
            MissionModelBirds = this.MissionModelBirds
        };
    }

    /// <summary>
    /// Sum of remaining counts, e.g. pairs 3 and 2 give 5; a null array counts as zero.
    /// </summary>
    public int TotalReq {
        get {
            return task_keys_values == null ? 0 : task_keys_values.Sum(x => x.value);
        }
    }
}
