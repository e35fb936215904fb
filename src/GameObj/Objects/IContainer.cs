/*
 * Event-system handler for a container that can take damage and be opened.
 */
using UnityEngine.EventSystems;
using UnityFramework.EventSystems;

namespace UnityFramework.GameObj.Objects
{
    public interface IContainer : IEventSystemHandler
    {
        void ApplyDamage();
        void Open();
    }
}
