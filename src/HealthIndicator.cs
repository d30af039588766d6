using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The health bar over an NPC. Showing and hiding switch the bar, not this component.
/// </summary>
public class HealthIndicator : MonoBehaviour
{
    public GameObject bar;
    public Image fill;

    public void Init()
    {
        value = 1f;
        Hide();
    }

    public float value
    {
        set { fill.fillAmount = value; }
    }

    public void Show()
    {
        bar.SetActive(true);
    }

    public void Hide()
    {
        bar.SetActive(false);
    }
}
