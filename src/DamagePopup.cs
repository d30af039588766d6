/*
 * Show activates the object and plays Flash; an animation event calls AE_Hide, which deactivates
 * it.
 */
using UnityEngine;

public class DamagePopup : MonoBehaviour
{
    public Animator anim;

    public void Show()
    {
        gameObject.SetActive(true);
        anim.Play("Flash");
    }

    public void AE_Hide()
    {
        gameObject.SetActive(false);
    }
}
