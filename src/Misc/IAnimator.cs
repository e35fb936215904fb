using UnityEngine;
using UnityEngine.EventSystems;
using UnityFramework.EventSystems;

namespace UnityFramework.Misc
{
    /// <summary>
    /// Messages that drive an actor's Animator.
    /// </summary>
    public interface IAnimator : IEventSystemHandler
    {
        void SetAnimatorSpeed(float speed);

        void SetLocalMoveDirection(Vector3 localMoveDirection);
        
        /// <summary>
        /// The AI states set this on every switch: false when approaching, true when strafing or
        /// attacking.
        /// </summary>
        void SetStrafing(bool isStrafing);

        /// <summary>
        /// Triggers the normal attack animation
        /// </summary>
        void TriggerAttackAnimation();

        /// <summary>
        /// Triggers the warning attack animation (Yellow Flash before attacking), this is used by AI to perform strafing.
        /// </summary>
        void TriggerWarningAttackAnimation();

        void TriggerRollAnimation();

        void TriggerBackflipAnimation();

        void TriggerJumpRightAnimation();

        void TriggerJumpLeftAnimation();

        void TriggerJumpAttackAnimation();

        /// <summary>
        /// Sent only by champions while they are strafing.
        /// </summary>
        void TriggerWarningJumpAttackAnimation();

        void TriggerImpactAnimation();

        void TriggerFinalImpactAnimation();

        void TriggerIntroAnimation();

        /// <summary>
        /// These stop the pending jump or attack coroutines and clear their triggers, so queued
        /// actions do not fire later.
        /// </summary>
        void StopJumpCoroutinesAndResetTriggers();

        void StopAttackCoroutinesAndResetTriggers();
    }
}
