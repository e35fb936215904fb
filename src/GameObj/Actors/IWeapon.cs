/*
 * Internal event-system handler that enables a weapon collider with a damage amount, disables it,
 * and plays its sound.
 */
using UnityEngine.EventSystems;
using UnityFramework.EventSystems;

namespace UnityFramework.GameObj.Actors
{
    interface IWeapon : IEventSystemHandler
    {
        void EnableCollider(int damage);
        void DisableCollider();
        void WeaponSFX();
    }
}
