/*
 * Two tweak levels: Basic is 0 and Complex is 1.
 */
namespace UnityStandardAssets.ImageEffects
{
	public enum TweakMode34
	{
		Basic,
		Complex
	}
}
