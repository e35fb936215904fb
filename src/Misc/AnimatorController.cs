/*
 * Turns the actor's animation calls into writes of the Animator's parameters and triggers. The
 * Animator is cached in Awake, so no other method may run before it. The warning calls set the
 * warning trigger, then start a coroutine that sets the real attack trigger warningDelay later.
 * The pending coroutine is kept in attackCoroutine or jumpCoroutine, one per kind. The two Stop
 * methods cancel that coroutine and clear the triggers, so a pending attack is dropped.
 */
using System.Collections;
using UnityEngine;

namespace UnityFramework.Misc
{
    /// <summary>
    /// Sets the actor's Animator parameters by the names in AnimatorFloat, AnimatorBool and
    /// AnimatorTrigger. A warning trigger is followed by its attack after warningDelay seconds,
    /// unless a hit stops it first.
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public class AnimatorController : MonoBehaviour, IAnimator
    {
        /// <summary>
        /// The pause between a warning trigger and its attack, 0.5 s unless changed.
        /// </summary>
        public float warningDelay = 0.5f;

        Animator animator;
        /// <summary>
        /// Handles to the pending delayed triggers, used to stop them; null until the first
        /// warning.
        /// </summary>
        Coroutine attackCoroutine;
        Coroutine jumpCoroutine;

        public void Awake()
        {
            animator = GetComponent<Animator>();
        }

        public void SetAnimatorSpeed(float speed)
        {
            animator.SetFloat(AnimatorFloat.Speed, speed);
        }

        /// <summary>
        /// Only x and z are written; y is not used.
        /// </summary>
        public void SetLocalMoveDirection(Vector3 localMoveDirection)
        {
            animator.SetFloat(AnimatorFloat.localX, localMoveDirection.x);
            animator.SetFloat(AnimatorFloat.localZ, localMoveDirection.z);
        }

        public void SetStrafing(bool isStrafing)
        {
            animator.SetBool(AnimatorBool.IsStrafing, isStrafing);
        }

        public void TriggerAttackAnimation()
        {
            animator.SetTrigger(AnimatorTrigger.Attack);
        }

        /// <summary>
        /// A new warning restarts the delay, so only one attack follows it.
        /// </summary>
        public void TriggerWarningAttackAnimation()
        {
            // A second warning 0.3 s after the first stops the first coroutine, so one Attack
            // fires 0.5 s after the second warning.
            animator.SetTrigger(AnimatorTrigger.WarningAttack);
            if (attackCoroutine != null)
                StopCoroutine(attackCoroutine);
            attackCoroutine = StartCoroutine(TriggerAfterWarning(AnimatorTrigger.Attack));
        }

        public void TriggerRollAnimation()
        {
            animator.SetTrigger(AnimatorTrigger.Roll);
        }

        public void TriggerBackflipAnimation()
        {
            animator.SetTrigger(AnimatorTrigger.Backflip);
        }

        public void TriggerJumpRightAnimation()
        {
            animator.SetTrigger(AnimatorTrigger.JumpRight);
        }

        public void TriggerJumpLeftAnimation()
        {
            animator.SetTrigger(AnimatorTrigger.JumpLeft);
        }

        public void TriggerJumpAttackAnimation()
        {
            animator.SetTrigger(AnimatorTrigger.JumpAttack);
        }

        public void TriggerWarningJumpAttackAnimation()
        {
            animator.SetTrigger(AnimatorTrigger.WarningJumpAttack);
            // Same restart rule as TriggerWarningAttackAnimation, kept apart so a pending jump
            // attack and a pending attack do not cancel each other.
            if (jumpCoroutine != null)
                StopCoroutine(jumpCoroutine);
            jumpCoroutine = StartCoroutine(TriggerAfterWarning(AnimatorTrigger.JumpAttack));
        }

        public void TriggerImpactAnimation()
        {
            animator.SetTrigger(AnimatorTrigger.Impact);
        }

        public void TriggerFinalImpactAnimation()
        {
            animator.SetTrigger(AnimatorTrigger.FinalImpact);
        }

        public void TriggerIntroAnimation()
        {
            animator.SetTrigger(AnimatorTrigger.Intro);
        }

        /// <summary>
        /// Stops the pending jump attack and clears the jump, side-jump and backflip triggers, so
        /// none of them plays late.
        /// </summary>
        public void StopJumpCoroutinesAndResetTriggers()
        {
            if (jumpCoroutine != null)
                StopCoroutine(jumpCoroutine);
            animator.ResetTrigger(AnimatorTrigger.WarningJumpAttack);
            animator.ResetTrigger(AnimatorTrigger.JumpAttack);
            animator.ResetTrigger(AnimatorTrigger.JumpRight);
            animator.ResetTrigger(AnimatorTrigger.JumpLeft);
            animator.ResetTrigger(AnimatorTrigger.Backflip);
        }

        /// <summary>
        /// Stops the pending attack and clears both attack triggers.
        /// </summary>
        public void StopAttackCoroutinesAndResetTriggers()
        {
            if (attackCoroutine != null)
                StopCoroutine(attackCoroutine);
            animator.ResetTrigger(AnimatorTrigger.WarningAttack);
            animator.ResetTrigger(AnimatorTrigger.Attack);
        }

        /// <summary>
        /// If stopped during the wait, the trigger is never set.
        /// </summary>
        public IEnumerator TriggerAfterWarning(string trigger)
        {
            yield return new WaitForSeconds(warningDelay);
            animator.SetTrigger(trigger);
        }
    }
}
