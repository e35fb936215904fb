/*
 * Base move state for an actor steered by input. Locomotion turns stick input into a
 * camera-relative horizontal direction, then moves the CharacterController with a constant
 * downward pull and turns the actor toward where it moves. The special moves are per-frame
 * coroutines that push the controller at a fixed speed for a fixed time. The direction helpers
 * keep a world move direction and an actor-local one, and send the local one to the animator.
 * Subclasses reuse these fields and helpers and supply their own Locomotion.
 */
namespace UnityFramework.GameObj.Actors.MoveStates
{
    using UnityEngine;
    using UnityEngine.AI;

    using System.Collections;

    using UnityFramework.Misc;
    using UnityFramework.EventSystems;

    public class DefaultMoveState : IMoveState
    {
        /// <summary>
        /// Speeds are in units per second, and rotateSpeed is a per-second Slerp factor. At 60 FPS,
        /// a rotateSpeed of 10 covers about 0.17 of the remaining turn each frame.
        /// </summary>
        public float rotateSpeed = 10;
        public float gravity = 10;
        public float slideSpeed = 2;
        public float jumpSpeed = 6;
        public float rollSpeed = 8;
        public float knockbackSpeed = 4;

        public GameObject target = null;

        /// <summary>
        /// moveDirection is in world space, flat, and either unit length or zero.
        /// localMoveDirection is the same direction in the actor's own axes and is the value the
        /// animator receives.
        /// </summary>
        public Vector3 moveDirection = Vector3.zero;
        public Vector3 localMoveDirection = Vector3.zero;

        public void Locomotion(CharacterController characterController, NavMeshAgent navMeshAgent, GameObject target, float speed, float x, float z)
        {
            // An inactive actor is skipped entirely, including gravity.
            if(characterController.gameObject.activeSelf)
            {   
                SetMoveDirection(x, z);

                // Gravity is a constant 10 units/s downward applied every frame, not an
                // accumulating fall speed, and it is applied as a separate move before the
                // horizontal step.
                characterController.Move(Vector3.down * gravity * Time.deltaTime);
                characterController.Move(moveDirection * speed * Time.deltaTime);
                
                // The actor turns only while there is input, so releasing the stick keeps the
                // current facing instead of slerping toward zero.
                if(moveDirection != Vector3.zero)
                {
                    characterController.transform.forward = Vector3.Slerp(characterController.transform.forward, moveDirection, rotateSpeed * Time.deltaTime);
                }
            }
        }
        
        #region Special Moves
        public virtual IEnumerator Slide(CharacterController characterController)
        {
            // Each special move runs while t, the sum of frame times, is below its duration,
            // moving one step per frame; frames spent inactive still count toward the time. Here,
            // 0.15 s at 2 units/s moves about 0.3 units along the current forward.
            for(float t = 0.0f; t < 0.15f; t += Time.deltaTime)
            {
                if(characterController.gameObject.activeSelf)
                {
                    characterController.Move(characterController.transform.forward * slideSpeed * Time.deltaTime);
                }

                yield return null;
            }
        }

        public IEnumerator Knockback(CharacterController characterController, float knockBackDistance = 4)
        {
            // The direction is fixed at the start, so turning during the knockback does not bend
            // its path.
            Vector3 direction = -characterController.transform.forward.normalized;

            // The duration in seconds is a tenth of knockBackDistance, at knockbackSpeed 4. The
            // default of 4 therefore gives 0.4 s and about 1.6 units of travel.
            for(float t = 0.0f; t < knockBackDistance * 0.1f; t += Time.deltaTime)
            {
                if(characterController.gameObject.activeSelf)
                {
                    characterController.Move(direction * knockbackSpeed * Time.deltaTime);
                }

                yield return null;
            }
        }

        public IEnumerator Roll(CharacterController characterController)
        {
            // The direction is captured once, so the roll moves about 2.4 units (0.3 s at 8
            // units/s) along the facing at its start.
            Vector3 direction = characterController.transform.forward;

            for(float t = 0.0f; t < 0.3f; t += Time.deltaTime)
            {
                if(characterController.gameObject.activeSelf)
                {
                    characterController.Move(direction * rollSpeed * Time.deltaTime);
                }

                yield return null;
            }
        }

        public IEnumerator Backflip(CharacterController characterController)
        {
            for(float t = 0.0f; t < 0.3f; t += Time.deltaTime)
            {
                if(characterController.gameObject.activeSelf)
                {
                    // Forward is read every frame, so the backflip follows any turning while
                    // moving about 1.8 units backward (0.3 s at 6 units/s).
                    characterController.Move(-characterController.transform.forward * jumpSpeed * Time.deltaTime);
                }

                yield return null;
            }
        }

        public IEnumerator JumpRight(CharacterController characterController, GameObject target)
        {
            // The sideways direction is fixed at the start, so turning toward the target below
            // does not change the path of about 1.8 units.
            Vector3 jumpDirection = characterController.transform.right;

            for(float t = 0.0f; t < 0.3f; t += Time.deltaTime)
            {
                if(characterController.gameObject.activeSelf)
                {
                    characterController.Move(jumpDirection * jumpSpeed * Time.deltaTime);

                    if(target != null)
                    {
                        Vector3 targetDirection = target.transform.position - characterController.transform.position;
                        targetDirection.y = 0;

                        // Slerp clamps its factor to 1, and 100 × deltaTime reaches 1 at any frame
                        // rate of 100 or lower, so the actor snaps to face the target each frame.
                        characterController.transform.forward = Vector3.Slerp(characterController.transform.forward, targetDirection, 100 * Time.deltaTime);
                    }
                }
                yield return null;
            }
        }

        public IEnumerator JumpLeft(CharacterController characterController, GameObject target)
        {
            Vector3 jumpDirection = -characterController.transform.right;

            for(float t = 0.0f; t < 0.3f; t += Time.deltaTime)
            {
                if(characterController.gameObject.activeSelf)
                {
                    characterController.Move(jumpDirection * jumpSpeed * Time.deltaTime);

                    if(target != null)
                    {
                        Vector3 targetDirection = target.transform.position - characterController.transform.position;
                        targetDirection.y = 0;

                        // This uses the same snap-to-face as JumpRight.
                        characterController.transform.forward = Vector3.Slerp(characterController.transform.forward, targetDirection, 100 * Time.deltaTime);
                    }
                }
                yield return null;
            }
        }

        public IEnumerator JumpAttack(CharacterController characterController, GameObject target)
        {
            for(float t = 0.0f; t < 0.3f; t += Time.deltaTime)
            {
                if(characterController.gameObject.activeSelf)
                {
                    // Forward is read every frame, so the lunge covers about 1.8 units (0.3 s at
                    // jumpSpeed 6).
                    characterController.Move(characterController.transform.forward * jumpSpeed * Time.deltaTime);
                }

                yield return null;
            }
        }
        #endregion

        #region Functions
        public Vector3 GetMoveDirection()
        {
            return moveDirection;
        }

        public void SetMoveDirection(float x, float z)
        {
            // Stick input (x, z) is treated as camera-relative: Camera.main rotates it, the
            // vertical part is dropped, and the result is normalized. As a result, diagonal input
            // such as (1, 0, 1) and a pitched camera still give unit length, and zero input stays
            // zero.
            moveDirection = new Vector3(x, 0, z);

			moveDirection = Camera.main.transform.TransformDirection(moveDirection);
            moveDirection.y = 0;

            moveDirection = moveDirection.normalized;
        }

        public Vector3 GetLocalMoveDirection()
        {
            return localMoveDirection;
        }

        public void SetLocalMoveDirection(CharacterController characterController, Vector3 moveDirection, bool willLerp = false)
        {
            // Converts a world direction into the actor's local axes, then flattens and normalizes
            // it. For an actor facing +x, a world +x direction becomes local (0, 0, 1).
            Vector3 direction = characterController.transform.InverseTransformDirection(moveDirection);
            direction.y = 0;
            direction = direction.normalized;
                
            if(willLerp)
            {
                // Lerping with 8 × deltaTime moves about 13% of the way per frame at 60 FPS, which
                // smooths the animator blend.
                localMoveDirection = Vector3.Lerp(localMoveDirection, direction, 8 * Time.deltaTime);
            }
            else
            {
                localMoveDirection = direction;
            }

            // The result is sent to IAnimator handlers on the same object on every call, whether
            // lerped or not.
            ExecuteEvents.Execute<IAnimator>(characterController.gameObject, null, (animator, _) =>
            {
                animator.SetLocalMoveDirection(localMoveDirection);
            });
        }

        #endregion
    }
}
