/*
 * Holds a set of ally objects, and a coroutine that waits 1.3 seconds and then moves each of them
 * back to the StartPos position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AllayManager : MonoBehaviour
{

    GameObject[] allys;
    public Transform StartPos;
    public GameObject hChild;


    void Start()
    {
       
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    IEnumerator death()
    {
        yield return new WaitForSeconds(1.3f); 
        foreach(GameObject g in allys)
        {
            g.transform.position = StartPos.position; 
        }

    }

}
