/*
 * Turns its own SphereCollider off while timer counts down and back on once it reaches zero. When
 * a trigger tagged neutral, ally or misGiver leaves, the three stored object references are
 * cleared and btnGetAlly is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class neutralToAlly : MonoBehaviour
{
    public Sprite herd_sprite;
    public Sprite baby_sprite;
    public GameObject btnGetAlly;
    GameObject ally;
    GameObject allyLover;
    private float timer;
    private GameObject misObj;

    public GameObject plGm;

    public GameObject hChild;

    public GameObject textLvl;

    public Transform parent;
    public StatisticBox box;


    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// GetComponent runs every frame, and the collider stays disabled for as long as timer is above
    /// zero.
    /// </summary>
    private void Update()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;
                GetComponent<SphereCollider>().enabled = false;
        }
        else
        {
            if (!GetComponent<SphereCollider>().enabled)                
                GetComponent<SphereCollider>().enabled = true;
        }
    }


    private void OnTriggerEnter(Collider coll)
    {
    }

    /// <summary>
    /// All three tag checks do the same reset, so any of those colliders leaving hides the button.
    /// </summary>
    private void OnTriggerExit(Collider coll)
    {
        if (coll.CompareTag("neutral"))
        {
            ally = null;
            misObj = null;
            allyLover = null;
            btnGetAlly.SetActive(false);
        }

        if (coll.CompareTag("ally"))
        {
            ally = null;
            misObj = null;
            allyLover = null;
            btnGetAlly.SetActive(false);
        }

        if (coll.CompareTag("misGiver"))
        {
            ally = null;
            misObj = null;
            allyLover = null;
            btnGetAlly.SetActive(false);
        }

    }

    public void GetOverHere()
    {
    }
}
