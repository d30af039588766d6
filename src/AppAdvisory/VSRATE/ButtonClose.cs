/*
 * Lets a UI button close the rate-us window through the RateUsManager static call.
 */
using UnityEngine;

namespace AppAdvisory.VSRATE
{
	public class ButtonClose : MonoBehaviour
	{
		public void OnClickedClose()
		{
			RateUsManager.HideRateUsWindows();
		}
	}
}
