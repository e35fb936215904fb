/*
 * Event-system handler that turns the minimap camera on or off.
 */
using UnityEngine.EventSystems;
using UnityFramework.EventSystems;

namespace UnityFramework.Rendering
{
    public interface IMiniMapCamera : IEventSystemHandler
    {
        void Enable(bool isEnabled);
    }
}
