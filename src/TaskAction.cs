/// <summary>
/// Task verbs Eat, Kill, Reach and Catch, valued 0 to 3.
/// </summary>
public enum TaskAction
{
	Eat,
	Kill,
	Reach,
	Catch
}
