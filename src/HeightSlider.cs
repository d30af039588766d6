/*
 * Wraps a UI Slider as a spring-back control that reports -1 to 1 and returns to the middle when
 * the pointer is released.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HeightSlider : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	bool interracting;
	public Slider slider;

	//Return value 1 to -1;
	public float Value{
		get{ return (slider.value - .5f) * 2f; }
		// Value 1 sets 1; Value 3 clamps to 1.
		set{ slider.value = Mathf.Clamp(value / 2f + .5f, 0, 1); }
	}
	public bool Interracting
	{
		get{ return interracting; }
	}
	public void OnPointerDown(PointerEventData eventData) {
		interracting = true;
	}
	public void OnPointerUp(PointerEventData eventData) {
		interracting = false;
		Value = 0;
	}
}
