using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a text label fully opaque for show_time seconds, then fades its alpha to zero over
/// flash_time seconds and hides itself.
/// </summary>
public class PopupInfo : MonoBehaviour
{
	public Text label;
	public float show_time;
	public float flash_time;
	
	public void Show(string text)
	{
		gameObject.SetActive(true);
		// Stopping any running fade lets a new message restart the full timing.
		StopAllCoroutines();
		label.text = text;
		StartCoroutine("cr_Show");
	}
	
	IEnumerator cr_Show()
	{
		Color col = Color.white;
		float t = flash_time;
		label.color = col;
		yield return new WaitForSeconds(show_time);
		while (t > 0)
		{
			yield return null;
			t -= Time.deltaTime;
			col.a = t/flash_time;
			label.color = col;
		}
		gameObject.SetActive(false);
	}
}
