/*
 * A menu button that stores its bird model in StaticData and shows only the mission block whose
 * index equals the enum's integer value.
 */
using UnityEngine;

public class ChaneBirdsBtn : MonoBehaviour {
      
    public EnumNameModelBirds TypeBirds;
    public MenuController menuController;
    public GameObject MissionBlock;

    public void SetTypeBirds() {
        StaticData.PlayerModel = TypeBirds;
    }
    public void ActiveMissionTypeBirds () {
        MissionBlock.SetActive(true);
        for (int i = 0; i < menuController.MissionBlock.Count; i++)
        {
             // Relies on MissionBlock being ordered like EnumNameModelBirds.
             if (i == (int)TypeBirds)
             {
                 menuController.MissionBlock[i].gameObject.SetActive(true);
             }
             else
             {
                menuController.MissionBlock[i].gameObject.SetActive(false);
             }
        }
    }
}
