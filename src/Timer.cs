/*
 * On the mission matching levelNumber, shows a countdown starting at seconds and calls
 * PlayerController.Instance.Death when it runs out. The coroutine ticks once per second, and
 * AddTime extends the remaining time while it runs.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour {

    public int levelNumber;

    public Text timerText;

    private float residualTime;

    public float seconds = 60;

    public event Action TimeRunOut;

    void Start() {

        timerText.gameObject.SetActive(false);

        if (StaticData.MissionLevel == levelNumber)
        {
            timerText.gameObject.SetActive(true);

            TimeRunOut += OnTimeRunOut;


            StartCountDown();

        }
    }

    private void OnTimeRunOut()
    {
        PlayerController.Instance.Death();
    }

    public void StartCountDown()
    {
        residualTime = seconds;
        timerText.text = residualTime.ToString();
        StartCoroutine(CountDown());
    }

    IEnumerator CountDown()
    {

        // A start of 2.5 counts down through 1.5 and 0.5 to -0.5, and UpdateText shows that last
        // value as 0.
        while (residualTime > 0)
        {
            yield return new WaitForSeconds(1);
            residualTime--;
            UpdateText();
        }

        TimeRunOut();
    }

    private void UpdateText()
    {
        timerText.text = Mathf.Max(0,residualTime).ToString();
    }

    public void AddTime(float amountOfTime)
    {
        residualTime += amountOfTime;
    }
}
