/*
 * Contract for a UI state: an isEnabled flag, selecting a default button, toggling its children,
 * and an update for a given game object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityFramework.EventSystems;

namespace UnityFramework.UI.UIStates
{
    public interface IUIState : IEventSystemHandler
    {
        bool isEnabled { get; set; }

        void SetDefaultButtonAsSelected();

        void SetChildrenActive(bool isActive);

        void UIUpdate(GameObject gameObject);
    }
}
