/*
 * Contract for movement states. Locomotion moves a CharacterController or NavMeshAgent each frame,
 * and getters and setters expose the world and local move directions. Each special move returns an
 * IEnumerator, so the caller can run it as a coroutine over several frames.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

namespace UnityFramework.GameObj.Actors.MoveStates
{
    public interface IMoveState
    {
        void Locomotion(CharacterController characterController, NavMeshAgent navMeshAgent, GameObject playerTarget, float speed, float x, float z);

        Vector3 GetMoveDirection();

        void SetMoveDirection(float x, float z);

        Vector3 GetLocalMoveDirection();

        /// <summary>
        /// willLerp is optional and is false when left out.
        /// </summary>
        void SetLocalMoveDirection(CharacterController characterController, Vector3 moveDirection, bool willLerp = false);

        IEnumerator Slide(CharacterController characterController);

        IEnumerator Knockback(CharacterController characterController, float knockbackSpeed);

        IEnumerator Roll(CharacterController characterController);

        IEnumerator Backflip(CharacterController characterController);

        /// <summary>
        /// The jump moves take a target object, unlike slide, knockback, roll and backflip.
        /// </summary>
        IEnumerator JumpRight(CharacterController characterController, GameObject target);

        IEnumerator JumpLeft(CharacterController characterController, GameObject target);

        IEnumerator JumpAttack(CharacterController characterController, GameObject target);
    }
}
