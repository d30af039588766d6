/*
 * Lets a UI button forward its click to RateUsManager.SendEmail.
 */
using UnityEngine;

namespace AppAdvisory.VSRATE
{
	public class ButtonSendEmail : MonoBehaviour
	{
		public void OnClikedSendEmail()
		{
			RateUsManager.SendEmail();
		}
	}
}
