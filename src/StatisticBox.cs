/*
 * Fills a stats panel with the player's level and current stat values. It then reveals one herd or
 * breed icon per ally or child, and shows a placeholder message when either count is zero. herd
 * and breed need at least AllyCount and ChildCount entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatisticBox : MonoBehaviour
{
	public Text level;
	public Text health;
	public Text energy;
	public Text hunger;
	public Text water;
	
	public GameObject[] herd;
	public GameObject[] breed;
	
	public RectTransform herd_parent;
	
	public Text message_herd;
	public Text message_breed;
	
	public float herd_width_base = 100;
	
	void Start ()
	{
		Show();
	}
	
	public void Show ()
	{
		gameObject.SetActive(true);
		
		level.text = "Level: " + StaticData.PlayerLevel;
		health.text = "Health: " + PlayerController.Instance.Stats[StatType.health];
		energy.text = "Energy: " + PlayerController.Instance.Stats[StatType.energy];
		hunger.text = "Hunger: " + PlayerController.Instance.Stats[StatType.hunger];
		water.text = "Water: " + PlayerController.Instance.Stats[StatType.water];
		
		message_herd.gameObject.SetActive(StaticData.ally_info.AllyCount == 0);
		message_breed.gameObject.SetActive(StaticData.ally_info.ChildCount == 0);
		
		// The width grows with the ally count: 3 allies at a base of 100 give a width of 300.
		herd_parent.sizeDelta = new Vector2(herd_width_base * StaticData.ally_info.AllyCount, herd_parent.sizeDelta.y);
		
		for (int i = 0; i < StaticData.ally_info.AllyCount; i++)
			herd[i].SetActive(true);
		
		for (int i = 0; i < StaticData.ally_info.ChildCount; i++)
			breed[i].SetActive(true);
	}
}
