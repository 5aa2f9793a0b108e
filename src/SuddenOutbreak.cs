/*
 * Runs a repeating, random countdown for the sudden outbreak offer. Each round picks a reward of
 * 400, 600 or 800 and a duration from randomTimers. It then counts down once per second on
 * timerText and, at zero, raises TimeRunOut, whose handler starts the next round. Clicking the
 * button stores a random level of the current gang, turns on outbreak mode and records the
 * displayed reward in GameDataContainer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SuddenOutbreak : MonoBehaviour
{
    public  Button suddenOutbreakButton;
    public Text timerText;
    public Text rewardText;
    public float[] randomTimers;
    public event Action TimeRunOut;
    /// <summary>
    /// The seconds left in the current round; CountDown and UpdateText both use it.
    /// </summary>
    [ReadOnly]public float residualTime;

    void Start()
    {
        // The first round starts directly; the handler is subscribed afterwards, so every later
        // round follows an expiry.
        TimeRunOutHandler();
        TimeRunOut += TimeRunOutHandler;

        suddenOutbreakButton.onClick.AddListener(() => 
        {
            GameDataContainer.instance.levelToLoad = GameDataContainer.instance.currentGang.levels.levels[UnityEngine.Random.Range(0, GameDataContainer.instance.currentGang.levels.levels.Length)];
            GameDataContainer.instance.suddenOutbreakMode = true;
            // Parses the digits written by TimeRunOutHandler.
            GameDataContainer.instance.rewardForSuddenOutbreak = int.Parse(rewardText.text);
        });
    }

    void TimeRunOutHandler()
    {
        var rndValue = UnityEngine.Random.value;

        // Below 0.33 gives 400, below 0.66 gives 600, and anything else gives 800, so each reward
        // comes up about a third of the time.
        rewardText.text = rndValue < 0.33f ? 400.ToString() : (rndValue < 0.66f ? 600 : 800).ToString();

        // randomTimers needs at least one entry for Random.Range to pick from.
        StartCountDown(timerText, randomTimers[UnityEngine.Random.Range(0, randomTimers.Length)]);
    }

    void UpdateText()
    {
        if (residualTime < 0)
        {
            residualTime = 0;
        }

        TimeSpan timeSpan = TimeSpan.FromSeconds(residualTime);

        // D2 pads both parts to two digits, and TimeSpan.Minutes leaves out whole hours; 3700 s,
        // for example, shows 01:40.
        timerText.text = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
    }

    IEnumerator CountDown()
    {
        while (residualTime > 0)
        {
            yield return new WaitForSeconds(1f);
            // Counts down in whole seconds; a start of 2.5 goes 1.5, 0.5, -0.5, and UpdateText
            // then clamps it to 0.
            residualTime--;
            UpdateText();
        }
        if (TimeRunOut != null)
            TimeRunOut();
    }

    /// <summary>
    /// Does not stop a countdown that is already running; each call starts another coroutine on the
    /// same residualTime.
    /// </summary>
    public void StartCountDown(Text timerText, float seconds)
    {
        residualTime = seconds;
        TimeSpan timeSpan = TimeSpan.FromSeconds(residualTime);

        timerText.text = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);

        StartCoroutine(CountDown());
    }
}
