/*
 * Upgrade screen for four player stats. Show reads gold, stat levels and prices from StaticData
 * into the UpgradeItem rows and sets the crit icon. IncreaseStat spends gold, raises a level,
 * notifies the player, saves and redraws.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UpgradeBox : MonoBehaviour
{
    public UpgradeItem health;
    public UpgradeItem energy;
    public UpgradeItem hunger;
    public UpgradeItem water;
    [Space(5f)]
    public Text gold;
    public Text goldGUIText;
    public Image crit;


    [Space(5f)]
    public Sprite crit_locked;
    public Sprite crit_unlocked;

    /// <summary>
    /// Maps each stat to its UI row; filled by Init, which Awake calls.
    /// </summary>
    Dictionary<StatType, UpgradeItem> items;

    void Awake () {
        Init();
    }

    public void Init () {
        
        // Init creates a new dictionary, so calling it again does not hit duplicate keys.
        items = new Dictionary<StatType, UpgradeItem>();
        items.Add(StatType.health, health);
        items.Add(StatType.energy, energy);
        items.Add(StatType.hunger, hunger);
        items.Add(StatType.water, water);

        Show();
    }
    public void Show () {
        gameObject.SetActive(true);
        gold.text = StaticData.GoldCurrent.ToString();
        goldGUIText.text = StaticData.GoldCurrent.ToString();
        foreach (var item in items) {
            // Levels are shown as tenths, e.g. level 4 gives 0.4 on the slider.
            float val = StaticData.StatLevels[item.Key] / 10f;
            item.Value.SetValue(val, StaticData.GetUpgradePrice(item.Key));
        }

        // The crit icon shows as unlocked from player level 21 on.
        crit.sprite = StaticData.PlayerLevel >= 21 ? crit_unlocked : crit_locked;
    }

    /// <summary>
    /// Takes an int so UI buttons can pass the stat; it is cast straight to StatType.
    /// </summary>
    public void IncreaseStat (int s_type) {
        StatType type = (StatType)s_type;
        // With too little gold nothing changes.
        if (StaticData.GoldCurrent < StaticData.GetUpgradePrice(type))
            return;

        StaticData.GoldCurrent -= StaticData.GetUpgradePrice(type);
        StaticData.StatLevels[type] ++;
        PlayerController.Instance.StatIncreased(type);

        StaticData.Save();
        Show();
    }
}
