/*
 * Event-system handler that shows an integer gem count in the UI.
 */
using UnityEngine.EventSystems;
using UnityFramework.EventSystems;

namespace UnityFramework.UI
{
    public interface IGemUI : IEventSystemHandler
    {
        void SetGemUI(int gemCount);
    }
}
