/*
 * User connection values: wifi is 0 and three_g is 1.
 */
namespace FyberPlugin
{
	public enum UserConnection
	{
		wifi,
		three_g
	}
}
