/*
 * Event-system handler that switches a directional light between menu and game lighting.
 */
using UnityEngine.EventSystems;
using UnityFramework.EventSystems;

namespace UnityFramework.Lights
{
    public interface IDirectionalLight : IEventSystemHandler
    {
        void SetMenuLighting();

        void SetGameLighting();
    }
}
