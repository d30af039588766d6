/*
 * Drives the active mission. SetTask copies a template from tasks, records its starting total and
 * picks the world target, plus a separate drop-off or area point where needed. It then places this
 * object's sphere trigger on that target and keeps it there with a coroutine. BotController events
 * (kill, eat, grab, drop), ItemEated and the trigger callbacks decrement counts. They also flip
 * correct_zone, which records whether the player or a carried NPC is inside the zone. Progress
 * updates the mission box and raises OnComplete once nothing is left. The context-menu methods
 * fill tasks, descriptions and rewards from a text asset in the editor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Text.RegularExpressions;

public class TaskController : MonoBehaviour {

    public event System.Action OnComplete;
    public List<Task> tasks;
    public PopupInfo popup;
    public MissionBox task_box;
    public Transform arrow;


    private Vector3 tmpVect3;


    /// <summary>
    /// Working copy of the selected template; every handler reads and mutates this copy.
    /// </summary>
    public Task current_task;
    /// <summary>
    /// Total count at the moment the mission was set, used as the denominator for progress.
    /// </summary>
    private int total_req;
    /// <summary>
    /// Secondary location kept by SetTask: the drop-off point for Catch missions, or null for Eat
    /// and Kill missions that had no point.
    /// </summary>
    private Transform areaPoint;

    public InputField lvlFiled;
    public SetObjActiveOnLevel SOAL;
    /// <summary>
    /// Whether the tracked thing is inside the trigger zone; set by the trigger callbacks and reset
    /// when the target moves.
    /// </summary>
    private bool correct_zone;
    public GameObject MarkTarget;
    public TextAsset MissionText;
    public MissionPoints MP;

    public void CompleteMission () {
        OnComplete();
    }


	/// <summary>
	/// Subscribes the mission handlers to BotController events; call once, because each call adds
	/// another set of handlers.
	/// </summary>
	public void Init () {

        BotController.Instance.OnDeath += (NPCBehaviour obj) =>
        {
            if (current_task.action_req == TaskAction.Kill)
            {
                // Takes the first task key this NPC carries; if none match, kv stays null and the
                // death is ignored.
                string[] keys_in_task = current_task.task_keys_values.Select(x => x.task_key).Intersect(obj.task_keys).ToArray();
                Task.TaskKeyValuePair kv = keys_in_task.Length == 0 ? null : current_task.task_keys_values.First(x => x.task_key == keys_in_task[0]);
                if (kv != null && kv.value > 0)
                {
                    // No area point means the mission only counts kills: count it, then move the
                    // target to another NPC with the same key.
                    if (areaPoint == null)
                    {
                        kv.value--;
                        correct_zone = false;
                        Current_task.point = BotController.Instance.GetNPCWithKeyCatch(kv.task_key);
                        Progress();
                    }
                    else
                    {
                        // Here areaPoint is non-null, so at most one of the next two blocks runs:
                        // a zone kill only counts while correct_zone is set, and with no zone it
                        // counts and retargets.
                        if (current_task.ZoneReq && correct_zone)
                        {
                            kv.value--;
                            Progress();
                        }
                        if (!current_task.ZoneReq || areaPoint == null)
                        {
                            kv.value--;
                            Current_task.point = BotController.Instance.GetNPCWithKeyCatch(kv.task_key);
                            Progress();
                        }
                    }
                }
            }
        };

        BotController.Instance.onDrop += (NPCBehaviour obj) =>
        {
            if (current_task.action_req == TaskAction.Catch)
            { 
                string[] keys_in_task = current_task.task_keys_values.Select(x => x.task_key).Intersect(obj.task_keys).ToArray();
                Task.TaskKeyValuePair kv = keys_in_task.Length == 0 ? null : current_task.task_keys_values.First(x => x.task_key == keys_in_task[0]);
                if (kv != null && kv.value > 0)
                {
                    // Dropping counts only inside the zone, or anywhere when no zone is required;
                    // otherwise the target switches back to an NPC with that key.
                    if ((current_task.ZoneReq && correct_zone) || !current_task.ZoneReq)
                    {
                        kv.value--;
                        Progress();
                    }
                    else
                    {
                        Current_task.point = BotController.Instance.GetNPCWithKey(kv.task_key);
                    }
                }
            }
        };

        // Grabbing a matching NPC tags it and its child sphere as GrabNPC so OnTriggerEnter can
        // detect it. The target then moves to the drop-off point with a fixed 300 radius, and the
        // trigger is resized to match.
        BotController.Instance.onGrap += (NPCBehaviour obj) =>
        {
            if (current_task.action_req == TaskAction.Catch)
            {
                string[] keys_in_task = current_task.task_keys_values.Select(x => x.task_key).Intersect(obj.task_keys).ToArray();
                Task.TaskKeyValuePair kv = keys_in_task.Length == 0 ? null : current_task.task_keys_values.First(x => x.task_key == keys_in_task[0]);
                if (kv != null && kv.value > 0)
                {
                    obj.IsQuest = true;
                    obj.gameObject.tag = "GrabNPC";
                    obj.GetComponentInChildren<SphereCollider>().gameObject.tag = "GrabNPC";
                    current_task.point = areaPoint;
                    current_task.radius = 300;
                    correct_zone = false;
                    GetComponent<SphereCollider>().radius = current_task.radius;
                }
            }
        };
		
		  BotController.Instance.OnEated += (NPCBehaviour obj) =>
        {
			if(current_task.action_req == TaskAction.Eat)
			{
				Debug.Log("DDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDD");

				// Uses First with a caught exception to get null when the eaten NPC carries no
				// task key.
				Task.TaskKeyValuePair kv ;
				try { 
					kv = current_task.task_keys_values.First(x => obj.task_keys.Contains(x.task_key)); 
				}
					catch(InvalidOperationException)  { 
					kv = null; 
				}
				if (kv != null && kv.value > 0)
				{
					// Same counting rules as the kill handler: count and retarget without an area
					// point, otherwise respect the zone.
					if (areaPoint == null)
					{
						kv.value--;
						correct_zone = false;
						Current_task.point = BotController.Instance.GetNPCWithKeyCatch(kv.task_key);
						Progress();
					}
					else
					{
						if (current_task.ZoneReq && correct_zone){
							kv.value--;
							Progress();
						}
						if (!current_task.ZoneReq || areaPoint == null)
						{
							kv.value--;
							Current_task.point = BotController.Instance.GetNPCWithKeyCatch(kv.task_key);
							Progress();
						}
					}
				}
			}
		};
	}
	
	/// <summary>
	/// Handles eating a Food item during an Eat mission; only the first entries of the food keys
	/// and task keys decide the Water special case.
	/// </summary>
	public void ItemEated(Food obj)
	{
		if(current_task.action_req == TaskAction.Eat)
		{
			
			Debug.Log(current_task.task_keys_values.ToArray()[0].task_key);
			// Water does not count toward missions whose first key is something else.
			if(obj.task_keys.ToArray()[0] == "Water" && (current_task.task_keys_values.ToArray()[0].task_key)!= "Water"){
				return;
			}
			
			Task.TaskKeyValuePair kv = current_task.task_keys_values.FirstOrDefault(x => obj.task_keys.Contains(x.task_key));


			
			// Water missions count every drink, with no zone check.
			if(current_task.task_keys_values[0].task_key == "Water" && obj.task_keys[0] == "Water"){
				kv.value--;
				Progress();
			}
			
			else if (kv != null && kv.value > 0)
			{
				if (kv != null && kv.value > 0)
				{
					// With a zone, the item counts only while the player is inside it; without
					// one, it counts and the target moves to another NPC carrying the key.
					if (current_task.ZoneReq && correct_zone){
						kv.value--;
						Progress();
					}
					if (!current_task.ZoneReq)
					{
						Current_task.point = BotController.Instance.GetNPCWithKey(kv.task_key);
						kv.value--;
						Progress();
					}
				}
			}
		}
	}

    /// <summary>
    /// Switches to mission ID; the ID indexes tasks, and 0 is the placeholder entry that
    /// ParseMissions inserts.
    /// </summary>
    public void SetTask (int ID) {
        // Copy keeps the template intact so the mission can be restarted with full counts.
        current_task = tasks[ID].Copy();
        total_req = current_task.TotalReq;
        task_box.SetText(current_task.shortDescription);
        // Mission 0 keeps the stored player model; other missions impose their own.
        if(ID != 0)
        {
            StaticData.PlayerModel = current_task.MissionModelBirds;
        }
        PlayerController.Instance.SetModel(StaticData.PlayerModel);
        if (current_task.action_req == TaskAction.Reach)
        {
            task_box.HideProgress();
        }
        else
        {
           // Progress here shows 0 of total_req, or fires OnComplete at once if the total is zero.
           Progress();
        }

        if (current_task.task_keys_values.Length != 0) { 

            if(current_task.point == null)
            {
                if (current_task.action_req == TaskAction.Eat || current_task.action_req == TaskAction.Kill)
                {
                    // Point is null here, so areaPoint is cleared and the target becomes an NPC
                    // with the first key.
                    areaPoint = current_task.point;
                    current_task.point = BotController.Instance.GetNPCWithKey(current_task.task_keys_values[0].task_key);
                }
            }

            if (current_task.action_req == TaskAction.Catch)
            {
                // For Catch the template point is the drop-off zone, and the NPC to catch becomes
                // the target.
                areaPoint = current_task.point;
                current_task.point = BotController.Instance.GetNPCWithKeyCatch(current_task.task_keys_values[0].task_key);
            }
        }

        if (current_task.ZoneReq) {
            GetComponent<SphereCollider>().radius = current_task.radius;
            transform.position = current_task.point.position;
            // Coroutines started by name can be stopped by name, so any follower from an earlier
            // mission is stopped before a new one starts.
            StopCoroutine("cr_FollowDestination");
            StartCoroutine("cr_FollowDestination");
            arrow.gameObject.SetActive(true);
        }


        if (current_task.point != null) {
            current_task.point.gameObject.SetActive(true);
        }
        // The placeholder mission never shows the guide arrow.
        if(ID == 0)
        {
            arrow.gameObject.SetActive(false);
        }


        popup.Show(current_task.description);
    }


    /// <summary>
    /// M toggles a level input; Return jumps to the typed mission number and saves it. The rest of
    /// the method points the arrow at the zone and places the map marker above it.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.M))
        {
            lvlFiled.gameObject.SetActive(!lvlFiled.gameObject.activeInHierarchy);
        }
        if (Input.GetKeyDown(KeyCode.Return))
        {
            if (lvlFiled.gameObject.activeInHierarchy)
            {
                int param = 0;
                if (Int32.TryParse(lvlFiled.text, out param))
                {
                    StaticData.MissionLevel = param;
                    StaticData.Save();
                    SetTask(param);
                    SOAL.Init();
                }
                lvlFiled.text = String.Empty;
                lvlFiled.gameObject.SetActive(false);
            }
        }

        // Without a zone there is nothing for the arrow or marker to follow.
        if (!current_task.ZoneReq)
            return;
        arrow.LookAt(transform);

        // The marker sits at a fixed height of 250 over the zone centre.
        MarkTarget.transform.position = new Vector3(transform.position.x, 250, transform.position.z);

        // LookAt aims the arrow's forward axis; adding 90 degrees on x tilts the model to match.
        tmpVect3 = arrow.eulerAngles;
        tmpVect3.x += 90;
        arrow.eulerAngles = tmpVect3;
    }

    /// <summary>
    /// Once a second, moves the trigger onto the target, which may be a moving NPC. It shows the
    /// arrow only while a zone is required and not yet reached.
    /// </summary>
    IEnumerator cr_FollowDestination () {

        WaitForSeconds wfs = new WaitForSeconds(1f);
        while (true) {
            yield return wfs;
            if (current_task != null) {

                transform.position = current_task.point.transform.position;
            }
            arrow.gameObject.SetActive(current_task.ZoneReq && !correct_zone);
        }

    }

    /// <summary>
    /// Editor shortcut that places the player in front of the target, offset along world z by twice
    /// the radius plus the capsule height, e.g. 2*300+2 = 602.
    /// </summary>
    [ContextMenu("TelepotFromMissionTarget")]
    public void TelepotFromMissionTarget()
    {
        if (Current_task.point == null) {
            return;
        }
        Vector3 offset = Vector3.zero;
        offset.z += (2 * Current_task.radius + PlayerController.Instance.GetComponent<CapsuleCollider>().height);
        PlayerController.Instance.transform.position = Current_task.point.position + offset;
        PlayerController.Instance.transform.LookAt(Current_task.point);
        if(current_task.action_req == TaskAction.Reach)
        {
            SOAL.TeleportFollowNPC();
        }
    }

    /// <summary>
    /// Player entry marks the zone reached, except for Catch missions, where only a carried GrabNPC
    /// counts; Reach missions complete on entry.
    /// </summary>
    private void OnTriggerEnter(Collider trigger) {

        if (trigger.tag == "Player") {
            if (current_task.action_req == TaskAction.Catch)
            {
                return;
            }

            correct_zone = true;

            if (current_task.action_req == TaskAction.Reach && OnComplete != null) {
                OnComplete();
            }
        }
        if (trigger.tag == "GrabNPC")
        {

            if(current_task.action_req == TaskAction.Catch && OnComplete != null){
                correct_zone = true;
            }
        }

    }

    /// <summary>
    /// For Kill and Eat, correct_zone stays set after the player leaves; other actions clear it.
    /// </summary>
    private void OnTriggerExit (Collider trigger) {
        if(trigger.tag == "Player") {
            if (current_task.action_req != TaskAction.Kill && current_task.action_req != TaskAction.Eat)
            {
                correct_zone = false;
            }
        }

        if (trigger.tag == "GrabNPC")
        {

            if (current_task.action_req == TaskAction.Catch && OnComplete != null)
            {
                correct_zone = false;
            }
        }
    }

    public Task Current_task
    {
        get
        {
            return current_task;
        }
    }


    /// <summary>
    /// Shows done/total, e.g. total 5 with 3 remaining shows 2/5; at zero remaining it fires
    /// OnComplete if anyone is subscribed.
    /// </summary>
    private void Progress () {
        int current = current_task.TotalReq;
        task_box.SetProgress (total_req - current, total_req);
        if (current == 0 && OnComplete != null){
            OnComplete();
        }
    }


    void OnDrawGizmos () {
        if (current_task != null) {
            Gizmos.color = new Color(255, 0, 0, 200);
            Gizmos.DrawSphere(transform.position, current_task.radius);
        }
    }


    /// <summary>
    /// Rebuilds tasks from MissionText lines of the form Action,Key N Key N,PointName. A
    /// placeholder Kill task is inserted first so line k becomes mission k+1.
    /// </summary>
    [ContextMenu("Parse Mission")]
    void ParseMissions()
    {
        if (MissionText == null)
            return;

        tasks = new List<Task>();
        tasks.Add(new Task(TaskAction.Kill,null,null));
        string[] missionStrings = MissionText.text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < missionStrings.Length; i++)
        {
            string[] inStrings = missionStrings[i].Split(',');
            // Enum.Parse throws if the first field is not a TaskAction name.
            TaskAction action = (TaskAction)Enum.Parse(typeof(TaskAction), inStrings[0]);
            // ParseTasksValues;
            MatchCollection keyValues = Regex.Matches(inStrings[1], @"[A-Za-z]+[ ][0-9]+");
            Task.TaskKeyValuePair[] task = new Task.TaskKeyValuePair[keyValues.Count];
            if (task != null && task.Length != 0)
            {
                int j = 0;
                foreach (Match match in keyValues)
                {
                    string[] t = match.Value.Split(' ');
                    task[j] = new Task.TaskKeyValuePair() ;
                    task[j].task_key = t[0];
                    int value = Int32.Parse(t[1]);
                    task[j].value = value;
                    j++;
                }
            }  
            Transform point = MP.GetPoint(inStrings[2]);
            Debug.Log(point);
            tasks.Add(new Task(action, task, point));
        }
    }


    /// <summary>
    /// Rewards accumulate: mission 0 pays 0, missions 1 to 5 add 100 each (100 to 500), and later
    /// missions add 50 each (550, 600 and so on).
    /// </summary>
    [ContextMenu("SetReward")]
    public void SetReward()
    {
        int i = 0;
        foreach(Task task in tasks)
        {
            if (i == 0)
            {
                task.reward = 0;
            }
            else if (i <= 5)
            {
                task.reward = 100 + tasks[i - 1].reward;
            }
            else
            {
                task.reward = 50 + tasks[i - 1].reward;
            }
            i++;
        }
    }

    /// <summary>
    /// Assigns each non-empty text line in order to tasks[i], starting at index 0; both description
    /// fields get the same text.
    /// </summary>
    [ContextMenu("ParseDescriptions")]
    public void ParseDescriptions()
    {
        if (MissionText == null)
            return;

        string text = MissionText.text;
        List<string> strings = text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        int i = 0;
        foreach (string s in strings)
        {
            string task_description = s;
            tasks[i].description = task_description;
            tasks[i].shortDescription = task_description;
            i++;
        }

    }
}
