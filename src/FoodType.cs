/// <summary>
/// Food and water each come in Single and Endless variants, valued 0 to 3.
/// </summary>
public enum FoodType
{
	WaterSingle,
	WaterEndless,
	FoodSingle,
	FoodEndless
}
