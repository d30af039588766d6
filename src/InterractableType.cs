/// <summary>
/// Tag that IInterractable returns, marking an object as Food, Enemy or Ally.
/// </summary>
public enum InterractableType
{
	Food,
	Enemy,
	Ally
}
