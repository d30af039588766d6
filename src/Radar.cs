/*
 * UI radar that turns with the player's Y rotation and shows one mark per spawned NPC. Start
 * builds max_objects + 1 marks. Mark 0 is a blue centre dot for the player. Update hides marks 1
 * and up, then places, colours and sizes one mark for each NPC within the radius, using the NPC's
 * world offset from the player.
 */
using System.Collections.Generic;
using UnityEngine;

public class Radar : MonoBehaviour
{

    public BotController BotCtrl;
    public PlayerController player;
    public RadarMark[] radarObjects;
    public float MinSizeMark = 5f;
    public float MaxSizeMark = 10f;

    private List<NPCBehaviour> npces;
    private float R = 1;
    private Color cl_Alpha;
	private float angle;
	private float ScaleFactor = 1f;

    void Start()
    {
        cl_Alpha = new Color(1, 1, 1, 0);
        // The radius is half the radar's width minus 10, in UI units.
        R = gameObject.GetComponent<RectTransform>().sizeDelta.x / 2 - 10;
		radarObjects = new RadarMark[ BotCtrl.max_objects + 1 ];

		for( int i = 0; i <= BotCtrl.max_objects; ++i ) {
			GameObject Mark = new GameObject( "Item" );
			RadarMark mark = Mark.AddComponent<RadarMark>();
			mark.Init( transform, MinSizeMark );
			radarObjects[ i ] = mark;
		}

		radarObjects[0].color = Color.blue;
		radarObjects[ 0 ].transform.localPosition = Vector3.zero;
    }

	void Update() {
		angle = player.RotY;
		transform.rotation = Quaternion.Euler(0, 0, angle);
		npces = BotController.Instance.GetSpawnedObjects();

		for (int i = 1; i < radarObjects.Length; ++i) {
			radarObjects[i].color = cl_Alpha;
		}

		for (int i = 1; i <= BotCtrl.max_objects; ++i) {
			// With fewer NPCs than marks, the loop stops early and the remaining marks stay
			// transparent.
			if (npces.Count < i) {
				break;
			}
			NPCBehaviour item = npces[i - 1];
			Vector3 direction = item.position - player.position;
			// World distance is compared with a UI radius, so one world unit counts as one UI
			// unit.
			if (direction.sqrMagnitude < R * R) {
				// Later checks overwrite earlier ones, so red beats yellow, and yellow beats
				// green.
				radarObjects[i].color = Color.green;
			    if (item.interractale_type == InterractableType.Ally)
			    {
			        radarObjects[i].color = Color.yellow;
			    }
			    if (item.agressive)
			    {
			        radarObjects[i].color = Color.red;
			    }
			    // With R = 90 and MaxSizeMark 10, ScaleFactor is 810. An NPC 30 units away gives
			    // (8100 - 900) / 810 ≈ 8.9. At the centre the size clamps to 10, and near the edge
			    // it clamps to MinSizeMark.
			    ScaleFactor = R * R / MaxSizeMark;

			    radarObjects[i].Size = Mathf.Clamp((R * R - direction.sqrMagnitude) / ScaleFactor, MinSizeMark, MaxSizeMark);
			}
			
			// Marks for out-of-range NPCs still move but stay transparent.
			radarObjects[i].transform.localPosition = new Vector3(direction.x, direction.z, 0);
		}
	}
}
