/*
 * Restores, lays out and persists the player's tamed herd. Init reads comma-separated ally indexes
 * from PlayerPrefs "TamedAllies" and calls AddToHerd on those allies. It then creates ChildCount
 * babies through player.MakeBaby, subscribes every ally's OnTame to rewrite the saved list, and
 * places tamed allies and children in rows behind the player.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class AllyController : MonoBehaviour {

    public List<Ally> allies;

    public void Init()
    {
        int i = 0;

        var tamed_allies = GetTamedAlliesID();

        var player = MainConroller.Instance.player;
        var player_tm = player.transform;

        // These AddToHerd calls raise OnTame before the save handler is attached below, so
        // restoring does not rewrite PlayerPrefs.
        if (tamed_allies != null) foreach (var ta in tamed_allies) allies[ta].AddToHerd();

        List<Ally> childAllies = new List<Ally>();

        // Child n is made from allies[n], so ChildCount cannot exceed allies.Count.
        for (var child = 0; child < StaticData.ally_info.ChildCount; child++)
        {
            childAllies.Add(player.MakeBaby(allies[child]));
        }
        
        foreach (Ally ally in allies)
        {
            ally.OnTame += (obj) =>
            {
                SaveTamedAlliedID();
            };

            if (!ally.ally) continue;

            // Only tamed allies advance i, giving offsets of -30, -15, 0, 15 and 30 along player
            // right for five allies, all 25 units behind.
            ally.transform.position = 
                player_tm.position + 
                 player_tm.forward * -25 + 
                 player_tm.right * (++i - 3) * 15;
        }

        i = 0;

        foreach (Ally childAlly in childAllies)
        {
            // Children sit 50 units behind at offsets 0, 10 and 20 to the player's right.
            childAlly.transform.position =
                player_tm.position +
                 player_tm.forward * -50 +
                 player_tm.right * (++i - 1) * 10;
        }
    }

    private int[] GetTamedAlliesID()
    {
        var str = PlayerPrefs.GetString("TamedAllies", string.Empty);
        if (str == string.Empty) return null;

        // "0,2,4" becomes [0,2,4]; int.Parse throws on any part that is not a number.
        var str_parts = str.Split(separator);
        var ints = str_parts.Select(int.Parse).ToArray();

        return ints;
    }

    readonly char[] separator = new char[] { ',' };
    private void SaveTamedAlliedID()
    {
        var sb = new System.Text.StringBuilder();

        for (int i = 0; i < allies.Count; i++)
        {
            if (allies[i].ally)
            {
                sb.Append(i.ToString());
                sb.Append(separator);
            }
        }
        // Drops the trailing comma: tamed allies 0 and 2 give "0,2," and then "0,2".
        sb.Remove(sb.Length - 1, 1);

        PlayerPrefs.SetString("TamedAllies", sb.ToString());
    }
    [ContextMenu("ClearAllyData")]
    public void ClearAllyData()
    {
        PlayerPrefs.SetString("TamedAllies", string.Empty);
        PlayerPrefs.SetInt("ChildCount", 0);
        PlayerPrefs.SetInt("AllyCount", 0);
    }
    [ContextMenu("MaxAllies")]
    public void MaxAllies()
    {
        PlayerPrefs.SetString("TamedAllies", "0,1,2,3,4");
        PlayerPrefs.SetInt("ChildCount", 3);
        PlayerPrefs.SetInt("AllyCount", 5);
    }
}
