/*
 * Lens flare styles Ghosting, Anamorphic and Combined, valued 0 to 2.
 */
namespace UnityStandardAssets.ImageEffects
{
	public enum LensflareStyle34
	{
		Ghosting,
		Anamorphic,
		Combined
	}
}
