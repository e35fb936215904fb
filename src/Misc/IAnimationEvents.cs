using UnityEngine.EventSystems;
using UnityFramework.EventSystems;

namespace UnityFramework.Misc
{
    /// <summary>
    /// Hooks called from animation events on an actor.
    /// </summary>
    public interface IAnimationEvents : IEventSystemHandler
    {
        void DeathEffect();

        /// <summary>
        /// Fall impact effect
        /// </summary>
        void FallImpactEffect();

        /// <summary>
        /// Enables weapon trail
        /// </summary>
        void EnableWeaponTrail();

        /// <summary>
        /// Disables weapon trail
        /// </summary>
        void DisableWeaponTrail();

        /// <summary>
        /// Enables the weapon collider
        /// </summary>
        /// <param name="damage">Damage dealt by the weapon.</param>
        void EnableWeaponCollider(int damage);

        /// <summary>
        /// Disables weapon collider
        /// </summary>
        void DisableWeaponCollider();
    }
}
