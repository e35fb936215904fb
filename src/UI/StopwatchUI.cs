using System;
using UnityEngine;
using UnityEngine.UI;

namespace UnityFramework.UI
{
    /// <summary>
    /// Writes the value into this object's Text, taken in Awake since others send in their Start.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class StopwatchUI : MonoBehaviour, IStopwatchUI
    {
        Text text;

        public void Awake()
        {
            text = GetComponent<Text>();
        }

        public void SetStopwatchUI(TimeSpan timeRemaining)
        {
            text.text = string.Format("{0:00}:{1:00}", timeRemaining.Minutes, timeRemaining.Seconds);
        }
    }
}
