using UnityEngine;

/// <summary>
/// The on-screen controls; the tutorial points at the stick through its hint.
/// </summary>
public class MobileControlRig : MonoBehaviour
{
    public GameObject stick_hint;

    public void ShowStick(bool show)
    {
        stick_hint.SetActive(show);
    }
}
