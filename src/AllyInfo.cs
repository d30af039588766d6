/*
 * Tracks how many allies and children the player has and derives how many of each the current
 * StaticData.PlayerLevel permits, by counting the threshold levels already reached. Setting either
 * count writes all progress through StaticData.Save, so StaticData.ally_info must already exist
 * before a setter runs.
 */
using UnityEngine;

public class AllyInfo
{
	private int ally_count;
	private int child_count;
	
	public readonly int[] levels_to_ally = new int[] {5, 15, 25, 35};
	public readonly int[] levels_to_child = new int[] {10, 20, 30};
	
	public AllyInfo () { }
	
	public void Init (int ally_count, int child_count)
	{
		this.ally_count = ally_count;
		this.child_count = child_count;
	}
	
	public int AllyCount
	{
		get { return ally_count; }
		set
		{
			ally_count = value;
			StaticData.Save();
		}
	}

	public int ChildCount
	{
		get { return child_count; }
		set
		{
			child_count = value;
			StaticData.Save();
		}
	}

	public int ChildCapacity
	{
		get
		{
			// Returns the index of the first threshold above the player's level; at level 12 with
			// thresholds 10, 20 and 30 that index is 1, so one child is allowed.
			for (int i = 0; i < levels_to_child.Length; i++)
			{
				if (levels_to_child[i] > StaticData.PlayerLevel)
				{
					return i;
				}
			}
			return levels_to_child.Length;
		}
	}
	
	public int AllyCapacity
	{
		get
		{
			for (int i = 0; i < levels_to_ally.Length; i++)
			{
				if (levels_to_ally[i] > StaticData.PlayerLevel)
				{
					return i;
				}
			}
			return levels_to_ally.Length;
		}
	}

	public bool ChildAllowed
	{
		get { return child_count < ChildCapacity; }
	}
	
	public bool AllyAllowed
	{
		get { return ally_count < AllyCapacity; }
	}
	
	public int NextAllyLevel {
		get { return levels_to_ally[AllyCapacity];}
	}
	public int NextChildLevel {
		get { return levels_to_child[ChildCapacity];}
	}
}
