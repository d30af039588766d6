using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A damage number popped from the MonoPull group "Popup"; it goes back there after show_time.
/// </summary>
public class InGamePopup : MonoBehaviour
{
    public Text label;
    public float show_time = 1f;

    public void Show(Vector3 position, Color color, string text)
    {
        transform.position = position;
        label.color = color;
        label.text = text;
        StartCoroutine("cr_Hide");
    }

    IEnumerator cr_Hide()
    {
        yield return new WaitForSeconds(show_time);
        MonoPull.Instance.Return(gameObject, "Popup");
    }
}
