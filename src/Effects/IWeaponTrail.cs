/*
 * Event-system handler that turns a weapon's trail renderer on and off.
 */
using UnityEngine.EventSystems;
using UnityFramework.EventSystems;

namespace UnityFramework.Effects
{
    public interface IWeaponTrail : IEventSystemHandler
    {
        void EnableTrailRenderer();
        void DisableTrailRenderer();
    }
}
