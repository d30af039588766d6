/*
 * Holds global player progress, stat levels, upgrade prices, the loaded audio clips and ally info
 * as static fields, and persists them through PlayerPrefs. Init must run first, because it builds
 * the dictionaries and ally_info that Save, Load and GetUpgradePrice read. Its loaded flag turns
 * later Init calls into no-ops. AddGold converts the accumulated GoldTotal into levels using
 * GoldToLevel and saves after each call.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticData
{
	/// <summary>
	/// These initial values hold only until Init loads saved data or LoadDefault resets them.
	/// </summary>
	public static int GoldCurrent = 1000;
	
	public static int PlayerLevel = 1;

    public static int MissionLevel = 1;

    public static int HigestLevel = 1;

    public static bool Tutorial = false;
    
    public static EnumNameModelBirds PlayerModel = EnumNameModelBirds.Owl;
	
	public static Dictionary<StatType, int> StatLevels;
	public static Dictionary<StatType, int[]> StatUpgradePrices;
	
	public static int GoldTotal = 0;
	
	public static Dictionary<string, AudioClip> Audio;
	
	public static AllyInfo ally_info;
	
	public static void AddGold (int value)
	{
		GoldTotal += value;
		GoldCurrent += value;
		
		// GoldTotal keeps only the progress within the current level. At level 1 with GoldTotal
		// 250, 100 is spent to reach level 2, then 130 to reach level 3, leaving 20. A total
		// exactly equal to a threshold does not level up. The loop stops once PlayerLevel passes
		// the table length, so the level never exceeds GoldToLevel.Length + 1.
		while (PlayerLevel <= GoldToLevel.Length && GoldTotal > GoldToLevel[PlayerLevel-1])
		{
			GoldTotal -= GoldToLevel[PlayerLevel-1];
			PlayerLevel++;
		}
		
		Save();
	}
	
	private static bool loaded = false;
	
	public static int[] GoldToLevel = new int[]
	{
		100,
		130,
		156,
		187,
		225,
		
		270,
		323,
		388,
		466,
		559,
		
		671,
		805,
		966,
		1159,
		1391,
		
		1669,
		2003,
		2403,
		2884,
		3461,
		
		4153,
		4984,
		7177,
		8612,
		10335,
		
		12402,
		14882,
		17858,
		21430
	};
	
	public static void Init ()
	{
		if (loaded) 
			return;
		
		ally_info = new AllyInfo();
		
		StatLevels = new Dictionary<StatType, int>();
		StatLevels.Add(StatType.health, 1);
		StatLevels.Add(StatType.energy, 1);
		StatLevels.Add(StatType.hunger, 1);
		StatLevels.Add(StatType.water, 1);
		
		//prices for each next level (current level is equal index-1, since level is 1,2,3! and not 0,1,2)
		//                          lvl1  2    3    4    5    6    7    8    9    10
		StatUpgradePrices = new Dictionary<StatType, int[]>();
		StatUpgradePrices.Add(StatType.health, new int[] {200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100});
		StatUpgradePrices.Add(StatType.energy, new int[] {200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100});
		StatUpgradePrices.Add(StatType.hunger, new int[] {200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100});
		StatUpgradePrices.Add(StatType.water, new int[]  {200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100});
		
		InitAudio();
		
		// Load runs after the dictionaries and ally_info exist, because it writes into StatLevels
		// and ally_info, and LoadDefault calls Save.
		Load();
		
		loaded = true;
	}
	
	public static int GetUpgradePrice (StatType type)
	{
		// Level 3 reads index 2, which is a price of 400.
		return StatUpgradePrices[type][StatLevels[type]-1];
	}
	
	public static int GetStatValue (StatType type)
	{
		// Level 1 yields 100, and level 3 yields 140.
		return 80 + StatLevels[type] * 20;
	}
	
	private static void InitAudio ()
	{
		Audio = new Dictionary<string, AudioClip>();
		
		string resource_folder = "sound";
		
		var clips = Resources.LoadAll<AudioClip>(resource_folder);
		
		// Clips are keyed by asset name, so two clips with the same name in the sound folder make
		// Add throw.
		foreach (var clip in clips) 
			Audio.Add(clip.name, clip);
	}
	
//--------------save

	public static void Save ()
	{
		PlayerPrefs.SetInt ("GoldCurrent", GoldCurrent);
		PlayerPrefs.SetInt ("GoldTotal", GoldTotal);
        PlayerPrefs.SetInt ("PlayerLevel", PlayerLevel);
        PlayerPrefs.SetInt ("HigestLevel", HigestLevel);
        PlayerPrefs.SetInt ("Tutorial", Tutorial?1:0);

        PlayerPrefs.SetInt ("ChildCount", ally_info.ChildCount);
        PlayerPrefs.SetInt ("AllyCount", ally_info.AllyCount);
		
		PlayerPrefs.SetInt ("HealthLevel", StatLevels[StatType.health]);
		PlayerPrefs.SetInt ("EnergyLevel", StatLevels[StatType.energy]);
		PlayerPrefs.SetInt ("HungerLevel",StatLevels[StatType.hunger]);
		PlayerPrefs.SetInt ("WaterLevel",  StatLevels[StatType.water]);
		
		PlayerPrefs.Save();
	}
	
	public static void Load ()
	{
		// A missing GoldCurrent key counts as no save at all, so defaults are written instead.
		if(!PlayerPrefs.HasKey ("GoldCurrent"))
		{
			LoadDefault();
			return;
		}
		
		GoldCurrent = PlayerPrefs.GetInt ("GoldCurrent");
		GoldTotal = PlayerPrefs.GetInt ("GoldTotal");
		PlayerLevel = PlayerPrefs.GetInt ("PlayerLevel");
        HigestLevel = PlayerPrefs.GetInt ("HigestLevel");
        // Each load resumes at the highest mission reached.
        MissionLevel = HigestLevel;
        Tutorial = PlayerPrefs.GetInt ("Tutorial") == 1;

        ally_info.Init(PlayerPrefs.GetInt("AllyCount", 0), PlayerPrefs.GetInt("ChildCount", 0));
		
		StatLevels[StatType.health] = PlayerPrefs.GetInt ("HealthLevel");
		StatLevels[StatType.energy] = PlayerPrefs.GetInt ("EnergyLevel");
		StatLevels[StatType.hunger] = PlayerPrefs.GetInt ("HungerLevel");
		StatLevels[StatType.water]  = PlayerPrefs.GetInt ("WaterLevel");
	}
	
	public static void LoadDefault()
	{
		GoldCurrent = 0;
		GoldTotal = 0;
		PlayerLevel = 1;
        HigestLevel = 1;
        Tutorial = false;

        StatLevels[StatType.health] = 1;
        StatLevels[StatType.energy] = 1;
        StatLevels[StatType.hunger] = 1;
        StatLevels[StatType.water]  = 1;

        Save();
	}
}
