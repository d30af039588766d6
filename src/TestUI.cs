/*
 * Debug actions for UI buttons that change stored player data or trigger game states directly:
 * level up, add gold, show the win screen, reset and refill stats.
 */
using UnityEngine;

public class TestUI : MonoBehaviour {

	public void GetLvl () {
        StaticData.PlayerLevel ++;
        StaticData.Save();
    }

    public void GetGold () {
        StaticData.AddGold(1000);
    }

    public void Win () {
        WinScreen ws = MainConroller.Instance.win_screen;
        TaskController tc = MainConroller.Instance.task_controller;
        // Shows the win screen with the current mission's reward without completing it.
        ws.Show(tc.Current_task.reward);
    }

    public void ClearData () {
        StaticData.LoadDefault();
        MainConroller.Instance.Menu();
    }
    public void RefreshPlayer () {
        PlayerController p = PlayerController.Instance;
        // Refills every stat that has a stored level to its maximum.
        foreach (StatType stat in StaticData.StatLevels.Keys) {
            p.Stats.SetCurrentValue(stat, p.Stats.GetMaxValue(stat));
        }
    }
}
