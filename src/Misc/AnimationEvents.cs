/*
 * Provides public methods that forward each request through the ExecuteEvents.ExecuteDown helper,
 * starting at this GameObject. Each method addresses IHealth, IWeaponTrail or IWeapon handlers.
 * The handler does the work, and nothing here keeps any state.
 */
using UnityEngine;

using UnityFramework.EventSystems;
using UnityFramework.GameObj.Actors;
using UnityFramework.Effects;

using ExecuteEvents = UnityFramework.EventSystems.ExecuteEvents;
using GameObject = UnityFramework.Extensions.GameObject;

namespace UnityFramework.Misc
{
    public class AnimationEvents : MonoBehaviour, IAnimationEvents
    {
        #region Methods

        public void DeathEffect()
        {
            // The death smoke, its sound and the fall impact all route to IHealth handlers, so the
            // health component produces these effects.
            ExecuteEvents.ExecuteDown<IHealth>(gameObject, null, (x, y) => { x.SmokeCloudEfect(); });
        }

        public void DeathEffectSFX()
        {
            ExecuteEvents.ExecuteDown<IHealth>(gameObject, null, (x, y) => { x.SmokeCloudSFX(); });
        }

        public void FallImpactEffect()
        {
            ExecuteEvents.ExecuteDown<IHealth>(gameObject, null, (x, y) => { x.FallImpactEffect(); });
        }

        public void EnableWeaponTrail()
        {
            // The trail is switched on and off only through IWeaponTrail handlers; these two
            // methods are the pair.
            ExecuteEvents.ExecuteDown<IWeaponTrail>(gameObject, null, (x, y) => { x.EnableTrailRenderer(); });
        }

        public void DisableWeaponTrail()
        {
            ExecuteEvents.ExecuteDown<IWeaponTrail>(gameObject, null, (x, y) => { x.DisableTrailRenderer(); });
        }

        // Enemies weapons
        public void EnableWeaponCollider(int damage)
        {
            // The damage argument is captured by the lambda and handed to each IWeapon handler's
            // EnableCollider.
            ExecuteEvents.ExecuteDown<IWeapon>(gameObject, null, (x, y) => { x.EnableCollider(damage); });
        }

        public void DisableWeaponCollider()
        {
            ExecuteEvents.ExecuteDown<IWeapon>(gameObject, null, (x, y) => { x.DisableCollider(); });
        }

        public void WeaponSFX()
        {
            // The weapon sound also goes to IWeapon handlers, not to the trail or health ones.
            ExecuteEvents.ExecuteDown<IWeapon>(gameObject, null, (x, y) => { x.WeaponSFX(); });
        }

        #endregion
    }
}
