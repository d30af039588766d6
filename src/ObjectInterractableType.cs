/// <summary>
/// NONE is 0, the default, so only objects marked LOOT skip the NPC set-up.
/// </summary>
public enum ObjectInterractableType
{
    NONE,
    LOOT
}
