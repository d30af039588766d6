/*
 * Holds current and maximum values for each StatType. Every write of a current value is clamped
 * into 0..max, and after each such write OnValueChanged is raised with the stored value. Both
 * constructors start each stat full, with current equal to max. SetMaxValue changes only the
 * ceiling, so the current value is not re-clamped until its next write.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerStats
{
	private Dictionary<StatType, int> current_values;
	private Dictionary<StatType, int> max_values;
	
	public PlayerStats (int max_hp, int max_en, int max_hunger, int max_water)
	{
		max_values = new Dictionary<StatType, int>();
		current_values = new Dictionary<StatType, int>();
		
		max_values.Add(StatType.health, max_hp);
		max_values.Add(StatType.energy, max_en);
		max_values.Add(StatType.hunger, max_hunger);
		max_values.Add(StatType.water, max_water);
		
		current_values.Add(StatType.health, max_hp);
		current_values.Add(StatType.energy, max_en);
		current_values.Add(StatType.hunger, max_hunger);
		current_values.Add(StatType.water, max_water);
	}
	
	/// <summary>
	/// Only the keys present in values exist afterwards; reading or writing any other StatType
	/// throws KeyNotFoundException.
	/// </summary>
	public PlayerStats (Dictionary<StatType, int> values)
	{
		max_values = new Dictionary<StatType, int>();
		current_values = new Dictionary<StatType, int>();
		
		foreach (var v in values)
		{
			current_values.Add(v.Key, v.Value);
			max_values.Add(v.Key, v.Value);
		}
	}
	
	public event Action<StatType, int> OnValueChanged;
	
	public int this [StatType type]
	{
		get { return current_values[type]; }
		set
		{
			// For example, writing 150 with a max of 100 stores 100, and writing -5 stores 0.
			int val = Mathf.Clamp(value, 0, max_values[type]);
			current_values[type] = val;
			if (OnValueChanged != null)
				OnValueChanged(type, val);
		}
	}
	
	public int GetMaxValue(StatType type)
	{
		return max_values[type];
	}
	public int GetCurrentValue(StatType type)
	{
		return current_values[type];
	}
	
	public void SetMaxValue(StatType type, int value)
	{
		max_values[type] = value;
	}
	public void SetCurrentValue(StatType type, int value)
	{
		value = Mathf.Clamp(value, 0, max_values[type]);
		current_values[type] = value;
		if (OnValueChanged != null)
			OnValueChanged(type, value);
	}
	public void AddValue(StatType type, int value)
	{
		// The delta is applied before clamping, so adding -30 to a value of 20 stores 0 rather
		// than -10.
		value = Mathf.Clamp(current_values[type] + value, 0, max_values[type]);
		current_values[type] = value;
		if (OnValueChanged != null)
			OnValueChanged(type, value);
	}
	
	public void Incriment (StatType type)
	{
		// This is the same clamp as AddValue with a delta of one.
		current_values[type] = Mathf.Clamp(current_values[type] + 1, 0, max_values[type]);
		if (OnValueChanged != null)
			OnValueChanged(type, current_values[type]);
	}
	public void Decriment (StatType type)
	{
		current_values[type] = Mathf.Clamp(current_values[type] - 1, 0, max_values[type]);
		if (OnValueChanged != null)
			OnValueChanged(type, current_values[type]);
	}
}
