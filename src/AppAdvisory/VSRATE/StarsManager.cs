/*
 * Drives a row of rating stars: Awake makes every star transparent, and a click on a star marks
 * the rating. Stars share one static event, so every subscriber hears a rating from any instance.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AppAdvisory.VSRATE
{
	public class StarsManager : MonoBehaviour
	{
		private void Awake()
		{
			for (int i = 0; i < this.stars.Length; i++)
			{
				this.SetColorAlpha(this.stars[i], 0f);
			}
		}

		public void OnClicked(int num)
		{
			// num is zero-based and must be below stars.Length. With num 2 and five stars, stars 0
			// to 2 become opaque and stars 3 and 4 become transparent.
			for (int i = 0; i <= num; i++)
			{
				this.SetColorAlpha(this.stars[i], 1f);
			}
			for (int j = num + 1; j < this.stars.Length; j++)
			{
				this.SetColorAlpha(this.stars[j], 0f);
			}
			if (onNewratingEvent != null)
			{
				onNewratingEvent(num);
			}
		}

		private void SetColorAlpha(GameObject obj, float alpha)
		{
			Color color = obj.GetComponent<Image>().color;
			color.a = alpha;
			obj.GetComponent<Image>().color = color;
		}

		public static event OnNewratingEventHandler onNewratingEvent;

		public GameObject[] stars;

		public delegate void OnNewratingEventHandler(int index);
	}
}
