/*
 * Event-system handler that shows or hides a target icon's renderer and colours it by lock-on
 * state.
 */
using UnityEngine.EventSystems;
using UnityFramework.EventSystems;

namespace UnityFramework.GameObj.Actors
{
    public interface ITargetIcon : IEventSystemHandler
    {
        void EnableRenderer();
        void DisableRenderer();
        void SetColor(bool isLockedOn);
    }
}
