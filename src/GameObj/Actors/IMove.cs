/*
 * Event-system handler for actor movement: per-frame locomotion from x/z input and speed, one-shot
 * moves such as slide, roll, jumps and knockback, enable or disable, target and direction setters,
 * and a move-state swap.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityFramework.EventSystems;
using UnityFramework.GameObj.Actors.MoveStates;

namespace UnityFramework.GameObj.Actors
{
    public interface IMove : IEventSystemHandler
    {
        void Locomotion(float x, float z, float currentSpeed);

        void Slide();

        void Knockback(float knockbackDistance);

        void Roll();

        void Backflip();

        void JumpRight();

        void JumpLeft();

        void JumpAttack();

        void RollImpactEffect();
        
        void JumpImpactEffect();

        void Disable();

        void Enable();

        void SetTarget(GameObject gameObject);

        void SetMoveDirection(float x, float z);

        void SetLocalMoveDirection();

        /// <summary>
        /// AI states call this from their constructors to install the matching move state.
        /// </summary>
        void SwitchState(IMoveState moveState);
    }
}
