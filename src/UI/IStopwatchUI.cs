/*
 * Event-system handler that displays the time remaining, given as a TimeSpan.
 */
using System;
using UnityEngine.EventSystems;
using UnityFramework.EventSystems;

namespace UnityFramework.UI
{
    public interface IStopwatchUI : IEventSystemHandler
    {
        void SetStopwatchUI(TimeSpan timeRemaining);
    }
}
