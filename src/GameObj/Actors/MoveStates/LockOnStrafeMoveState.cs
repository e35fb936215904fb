/*
 * Move state for strafing while locked on. With a target, the actor moves camera-relative at half
 * speed and keeps turning to face the target. Once the target is gone, it shrinks the lock-on
 * sphere through ISphereTarget and hands the actor back to a fresh StrafeMoveState.
 */
namespace UnityFramework.GameObj.Actors.MoveStates
{
	using UnityEngine;
    using UnityEngine.AI;

    using UnityFramework.Misc;
	using UnityFramework.EventSystems;

    public class LockOnStrafeMoveState : DefaultMoveState, IMoveState
    {
         public new void Locomotion(CharacterController characterController, NavMeshAgent navMeshAgent, GameObject target, float speed, float x, float z)
         {
             if(target != null)
             {
                 SetMoveDirection(x, z);

                 // The local direction is lerped so the animator's strafe blend eases in; a
                 // freshly created state starts this blend from zero.
                 SetLocalMoveDirection(characterController, moveDirection, true);

                 characterController.Move(Vector3.down * gravity * Time.deltaTime);
                 characterController.Move(moveDirection * speed * 0.5f * Time.deltaTime);

                 Vector3 direction = target.transform.position - characterController.transform.position;
                 direction.y = 0;
                 
                 characterController.transform.forward = Vector3.Slerp(characterController.transform.forward, direction, rotateSpeed * Time.deltaTime);
             }
             else
             {
                 ExecuteEvents.ExecuteDown<ISphereTarget>(characterController.gameObject, null, (sphereTarget, _) =>
                 {
                     sphereTarget.SetRadius(false);
                 });

                 // Switching replaces this state, and during the frame that switches the actor
                 // neither moves nor gets gravity.
                 ExecuteEvents.Execute<IMove>(characterController.gameObject, null, (move, _) =>
                {
                    move.SwitchState(new StrafeMoveState());
                });
             }
         }
    }
}
