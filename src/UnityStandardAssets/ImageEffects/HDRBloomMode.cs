/*
 * HDR bloom setting Auto, On or Off, valued 0 to 2.
 */
namespace UnityStandardAssets.ImageEffects
{
	public enum HDRBloomMode
	{
		Auto,
		On,
		Off
	}
}
