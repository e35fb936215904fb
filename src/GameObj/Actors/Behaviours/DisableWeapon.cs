/*
 * Animator state behaviour that acts only when its state exits. It goes through ExecuteDown from
 * the animator's object, telling IWeapon handlers to disable their collider and IWeaponTrail
 * handlers to hide their trail; entering or updating the state does nothing.
 */
namespace UnityFramework.GameObj.Actors.Behaviours
{
    using UnityEngine;

    using UnityFramework.EventSystems;
	using UnityFramework.Effects;

    class DisableWeapon : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            
        }

        //OnStateExit is called when a transition ends and the state machine finishes evaluating this state
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Both calls pass null event data, so the handlers receive only the callback.
            ExecuteEvents.ExecuteDown<IWeapon>(animator.gameObject, null, (weapon, _) =>
            {
                weapon.DisableCollider();
            });

            ExecuteEvents.ExecuteDown<IWeaponTrail>(animator.gameObject, null, (weaponTrail, _) =>
            {
                weaponTrail.DisableTrailRenderer();
            });
        }
    }
}
