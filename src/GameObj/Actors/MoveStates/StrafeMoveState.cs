/*
 * Move state for free strafing without a target: the actor moves camera-relative at half speed and
 * is never turned. As soon as a target is set, it enables lock-on through ITarget and switches the
 * actor to a fresh LockOnStrafeMoveState.
 */
namespace UnityFramework.GameObj.Actors.MoveStates
{
    using UnityEngine;
    using UnityEngine.AI;


    using UnityFramework.Misc;
    using UnityFramework.EventSystems;

    public class StrafeMoveState : DefaultMoveState, IMoveState
    {
        public new void Locomotion(CharacterController characterController, NavMeshAgent navMeshAgent, GameObject target, float speed, float x, float z)
        {
            if(target == null)
            {
                SetMoveDirection(x, z);
                SetLocalMoveDirection(characterController, moveDirection, true);

                characterController.Move(Vector3.down * gravity * Time.deltaTime);
                characterController.Move(moveDirection * speed * 0.5f * Time.deltaTime);
            }
            else
            {
                // Together with LockOnStrafeMoveState, this forms a loop that switches only on
                // whether the target is null.
                ExecuteEvents.ExecuteDown<ITarget>(characterController.gameObject, null, (lockOnTarget, _) =>
                {
                    lockOnTarget.SetLockOn(true);
                });

                ExecuteEvents.Execute<IMove>(characterController.gameObject, null, (move, _) =>
                {
                    move.SwitchState(new LockOnStrafeMoveState());
                });
            }
        }
    }
}
