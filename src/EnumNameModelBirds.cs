/// <summary>
/// Bird model names valued 0 to 3; the same names sit at 11 to 14 in NPCType.
/// </summary>
public enum EnumNameModelBirds
{
	Owl,
	Falcone,
	Raven,
	Eagle
}
