/*
 * Maps child transforms by name; GetPoint builds the map on first use and returns null for an
 * unknown name.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionPoints : MonoBehaviour
{
    Dictionary<string,Transform> Points;

    public void Init()
    {
        Points = new Dictionary<string,Transform>();

        for (int i = 0; i < transform.childCount; i++)
        {
            Transform tmp = transform.GetChild(i);
            // Dictionary.Add throws when two children share a name.
            Points.Add(
                tmp.name,
                tmp
            );
            Debug.Log(tmp.name);
        }
    }

    public Transform GetPoint(string pointName){
        if (Points == null){
            Init();
        }

        Debug.Log(pointName);

        if (Points.ContainsKey(pointName)){
            Debug.Log(pointName);
            return Points[pointName];
        }
        return null;
    }
}
