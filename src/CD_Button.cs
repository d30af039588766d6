/*
 * StartCD disables the button and drains the fill image over the cooldown given to Init. When the
 * time runs out it re-enables the button, hides the fill and invokes TimerTimeout.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CD_Button : MonoBehaviour
{
    public Button button;
    public Image fill;

    public System.Action TimerTimeout;

    private float time;

    public void Init(float cd)
    {
        time = cd;
    }

    public void StartCD()
    {
        button.interactable = false;
        fill.enabled = true;
        fill.fillAmount = 1;
        StartCoroutine("cr_Timer");
    }

    IEnumerator cr_Timer()
    {
        var t = time;
        while(t > 0)
        {
            yield return null;
            t -= Time.deltaTime;
            // With time 4, one second in gives a fill of 0.75; with time 0 the loop never runs.
            fill.fillAmount = t / time;
        }
        button.interactable = true;
        fill.enabled = false;

        if (TimerTimeout != null) TimerTimeout();
    }
}
