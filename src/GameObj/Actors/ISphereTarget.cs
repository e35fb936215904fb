/*
 * Event-system handler that sets a target sphere's radius from the lock-on state.
 */
using UnityEngine.EventSystems;
using UnityFramework.EventSystems;

namespace UnityFramework.GameObj.Actors
{
    public interface ISphereTarget : IEventSystemHandler
    {
        void SetRadius(bool isLockedOn);
    }
}
