/// <summary>
/// NPC kinds. Default sits at 10, between the creatures before it and the four birds at 11 to 14.
/// </summary>
public enum NPCType
{
	Horse,
	Wolf,
	Fox,
	Snake,
	Boar,
	Bear,
	pigeon,
	Unicorn,
	Wizard,
	Peasant,
	Default,
	Owl,
	Falcone,
	Raven,
	Eagle
}
