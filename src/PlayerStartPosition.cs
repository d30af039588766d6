/*
 * At Start, when StaticData.MissionLevel equals levelNumber, moves the GameObject named "Player"
 * to the position and rotation of startPosition.
 */
using UnityEngine;

public class PlayerStartPosition : MonoBehaviour {

    public Transform startPosition;

    public int levelNumber;

    private GameObject player;
	
	void Start () {
        if (StaticData.MissionLevel == levelNumber)
        {
            player = GameObject.Find("Player");
            player.transform.position = startPosition.position;
            player.transform.rotation = startPosition.rotation;
        }
	}
	
}
