/// <summary>
/// Stat kinds health, energy, hunger and water, valued 0 to 3.
/// </summary>
public enum StatType
{
	health,
	energy,
	hunger,
	water
}
