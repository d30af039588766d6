/*
 * Toggles the rating window from a UI button, and every frame relabels the button's Text to match
 * the window's current visibility.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AppAdvisory.VSRATE
{
	public class ButtonShowRatingWindows : MonoBehaviour
	{
		private void Update()
		{
			this.SetText();
		}

		public void OnClicked()
		{
			// Passes the opposite of the current visibility, so each click flips it.
			RateUsManager.ShowRateUs(!RateUsManager.RateUsIsVisible());
		}

		private void SetText()
		{
			if (RateUsManager.RateUsIsVisible())
			{
				this.text.text = "Hide Rating Windows";
			}
			else
			{
				this.text.text = "Show Rating Windows";
			}
		}

		public Text text;
	}
}
