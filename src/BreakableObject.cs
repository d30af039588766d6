/*
 * The first time a collider tagged Player enters the trigger, a Rigidbody is added and pushed away
 * from the player with an impulse. The break sound plays and taskKey is reported to the task
 * controller the same way an eaten item is.
 */
using UnityEngine;

public class BreakableObject : MonoBehaviour {
    public string taskKey;
    public float destrucitonForce;
    private Rigidbody rb;

    private bool blocked;

    void Start()
    {
        blocked = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !blocked)
        {
            rb = gameObject.AddComponent<Rigidbody>();
            // blocked is never cleared, so each object breaks and counts toward its task only
            // once.
            blocked = true;
            rb.isKinematic = false;
            rb.useGravity = true;
            rb.AddForce((transform.position - other.gameObject.transform.position).normalized * destrucitonForce, ForceMode.Impulse);
            Sounder.Instance.Play("break_wood");
            IncrementQuestItem();
        }
    }

    void IncrementQuestItem()
    {
        // This Food only carries the task key into ItemEated.
        Food tmp = new Food();
        tmp.task_keys = new string[] { taskKey };
        MainConroller.Instance.task_controller.ItemEated(tmp);
    }
}
