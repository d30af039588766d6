/*
 * Removes its GameObject at Start unless StaticData.MissionLevel equals levelNumber.
 */
using UnityEngine;

public class DestroyIfLevelDoesntMatch : MonoBehaviour {

    public int levelNumber;
	
	void Start(){
        if(StaticData.MissionLevel != levelNumber)
        {
            Destroy(this.gameObject);
        }
	}
}
