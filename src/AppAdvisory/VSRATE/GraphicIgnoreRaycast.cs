/*
 * Makes a UI graphic let every pointer raycast pass through, while logging each tested screen
 * point.
 */
using UnityEngine;

namespace AppAdvisory.VSRATE
{
	public class GraphicIgnoreRaycast : MonoBehaviour, ICanvasRaycastFilter
	{
		public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
		{
			print("screenPoint = " + screenPoint);
			return false;
		}
	}
}
