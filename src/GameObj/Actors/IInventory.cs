/*
 * Event-system handler that increments a gem count by one and resets it.
 */
using UnityEngine.EventSystems;
using UnityFramework.EventSystems;

namespace UnityFramework.GameObj.Actors
{
    public interface IInventory : IEventSystemHandler
    {
        void IncrementGemCount();
        void Reset();
    }
}
