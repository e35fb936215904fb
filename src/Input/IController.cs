/*
 * Event-system handler that turns game input on or off and sets the target game object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityFramework.EventSystems;

namespace UnityFramework.Input
{
    public interface IController : IEventSystemHandler
    {
        void EnableGameInput(bool isEnabled);

        void SetTarget(GameObject gameObject);
    }
}
