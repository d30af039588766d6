/// <summary>
/// Declared from High to Low, but valued so that Low is 0 and High is 2, so compare by value, not
/// by declared order.
/// </summary>
public enum WaterQuality
{
	High = 2,
	Medium = 1,
	Low = 0
}
