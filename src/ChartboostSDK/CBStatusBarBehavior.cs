/*
 * Status-bar behaviour options Ignore, RespectButtons and Respect, valued 0 to 2.
 */
namespace ChartboostSDK
{
	public enum CBStatusBarBehavior
	{
		Ignore,
		RespectButtons,
		Respect
	}
}
