/*
 * Lets a UI button forward its click to RateUsManager.OpenRateUsURL.
 */
using UnityEngine;

namespace AppAdvisory.VSRATE
{
	public class ButtonRateUs : MonoBehaviour
	{
		public void OnClikedRateUs()
		{
			RateUsManager.OpenRateUsURL();
		}
	}
}
