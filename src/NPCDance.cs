/*
 * Each physics step, turns this object toward target around the Y axis only, easing by
 * rotation_speed, and moves it straight toward target in world space at speed. MyTransform caches
 * the Transform on first use.
 */
using UnityEngine;

public class NPCDance : MonoBehaviour
{
    public float speed;
    public float rotation_speed;
    Quaternion target_rotation;
    public string Key;
    public Transform target;
    Transform myTransform;



    public Transform MyTransform
    {
        get
        {
            if (myTransform == null)
            {
                myTransform = GetComponent<Transform>();
            }
            return myTransform;
        }
    }

    // Use this for initialization
    void Start()
    {
       
    }

    void FixedUpdate()
    {
        target_rotation = Quaternion.LookRotation(target.position - MyTransform.position);
        target_rotation = Quaternion.Euler(0, target_rotation.eulerAngles.y, 0);
        MyTransform.rotation = Quaternion.Slerp(MyTransform.rotation, target_rotation, Time.fixedDeltaTime * rotation_speed);
        // Clears any x or z tilt left by the Slerp.
        MyTransform.rotation = Quaternion.Euler(0, MyTransform.eulerAngles.y, 0);
        float distancePerTime = speed * Time.fixedDeltaTime;
        Vector3 dir = (target.position - MyTransform.position).normalized;
        Vector3 step = dir * distancePerTime;
        // The move uses the direct line to the target, not the facing, so the object closes in
        // even while it is still turning. Speed 2 at a 0.02 step gives 0.04 units.
        MyTransform.Translate(step, Space.World);
    }

}
