using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A HUD bar of one player stat; the panic sign shows while the stat is run out.
/// </summary>
public class Indicator : MonoBehaviour
{
    public Image fill;
    public GameObject panic_sign;

    public float Value
    {
        set { fill.fillAmount = value; }
    }

    public bool Panic
    {
        set { panic_sign.SetActive(value); }
    }
}
