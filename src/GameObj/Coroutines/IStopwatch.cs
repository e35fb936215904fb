/*
 * Event-system handler with one call that resets a stopwatch.
 */
using UnityEngine.EventSystems;
using UnityFramework.EventSystems;

namespace UnityFramework.GameObj.Coroutines
{
    public interface IStopwatch : IEventSystemHandler
    {
        void Reset();
    }
}
