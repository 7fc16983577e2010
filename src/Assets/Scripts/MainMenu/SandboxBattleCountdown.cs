/*
 * Formats a remaining time in seconds as HH:MM:SS text, which is cleared whenever the component is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SandboxBattleCountdown : MonoBehaviour
{
    [SerializeField]
    private Text txtCountdown;

    private void OnEnable()
    {
        txtCountdown.text = string.Empty;
    }


    public void SetCountdown(float time)
    {
        // Rounds up, so 3725.2 becomes 3726 and shows 01:02:06; hours come from TimeSpan.Hours,
        // which drops whole days.
        var timeInt = Mathf.CeilToInt(time);
        DateTime now = DateTime.Now;
        DateTime to = now.AddSeconds(timeInt);
        txtCountdown.text = GetCountdownHMS(now, to);
    }

    string GetCountdownHMS(DateTime from, DateTime to)
    {
        var offset = to - from;
        return string.Format("{0:00}:{1:00}:{2:00}", offset.Hours, offset.Minutes, offset.Seconds);
    }
}
