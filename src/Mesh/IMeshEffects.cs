/*
 * Event-system handler for mesh impact flashes and a behaviour reset.
 */
using UnityEngine.EventSystems;
using UnityFramework.EventSystems;

namespace UnityFramework.Mesh
{
    public interface IMeshEffects : IEventSystemHandler
    {
        /// <summary>
        /// Overloaded by a float duration or an int flash count, so an integer literal picks the
        /// count version.
        /// </summary>
        void ImpactFlash(float duration);

        void ImpactFlash(int numberOfFlashes);
        
        void ResetBehaviour();
    }
}
