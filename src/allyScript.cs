/*
 * Creature that records the player object and its own start position, and randomly sets
 * changeStand. It pushes back against objects tagged "ally" on contact. While isAlly is set, it
 * tracks an "Animal" inside its trigger as enemy. Setting iAmYourChild also forces iFuckedWithYou
 * to true at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class allyScript : MonoBehaviour
{

    public bool isAlly;
    public bool needFight;
    public int lvlNeed;

    public float turnSpeed;
    bool changeRot;
    bool changeStand;
    bool changeWalkRot;

    public Animation anim;

    GameObject pl;
    GameObject enemy;
    public float damage;

    Vector3 startPos;

    public Texture[] horseTexture;
    public SkinnedMeshRenderer mat;

    public string[] stayAnims;


    public bool iFuckedWithYou;
    public bool iAmYourChild;
    public GameObject plane;

    void Start()
    {
        pl = PlayerController.Instance.gameObject;
        startPos = transform.position;

        // The integer Random.Range excludes 2, so the value is 0 or 1 and each branch has an even
        // chance.
        int selectAnim = Random.Range(0, 2);
        if (selectAnim == 0)
        {
            changeStand = false;
        }
        if (selectAnim == 1)
        {
            changeStand = true;
        }
    
	    if (iAmYourChild)
	    {
	        iFuckedWithYou = true;
	    }

    }

    void Update()
    {
      
       
    }

    void OnCollisionEnter(Collision coll)
    {
        if (coll.gameObject.CompareTag("ally"))
        {
            // Applies the reverse of the contact impulse as a force, pushing this body away from
            // the other ally.
            GetComponent<Rigidbody>().AddForce(coll.impulse * -1);
        }
    }

    void OnTriggerStay(Collider coll)
    {
        if (isAlly)
        {
            if (coll.CompareTag("Animal"))
            {
                // Keeps the first Animal found and ignores others until enemy is cleared.
                if (enemy == null)
                {
                    enemy = coll.gameObject;
                }
            }
        }
    }

    void OnTriggerExit(Collider coll)
    {
        if (isAlly)
        {
            if (coll.CompareTag("Animal"))
            {
                // Any Animal leaving the trigger clears enemy, whichever one was being tracked.
                enemy = null;
            }
        }
    }
}
