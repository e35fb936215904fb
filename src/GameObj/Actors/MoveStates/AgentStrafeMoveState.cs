/*
 * Move state for an agent circling its target. The nav agent heads for the target at half speed
 * while the actor keeps turning to face it. The animator's local direction eases toward the
 * direction of the target.
 */
namespace UnityFramework.GameObj.Actors.MoveStates
{
    using UnityEngine;
    using UnityEngine.AI;


    using UnityFramework.Misc;
    using UnityFramework.EventSystems;

    public class AgentStrafeMoveState : DefaultMoveState, IMoveState
    {
        public new void Locomotion(CharacterController characterController, NavMeshAgent navMeshAgent, GameObject target, float speed, float x, float z)
        {
            // Half speed is set and reported to the animator even without a target (5 becomes
            // 2.5), but the agent is resumed only when a target exists.
            navMeshAgent.speed = speed * 0.5f;

            if(target != null && navMeshAgent.isOnNavMesh)
            {
                navMeshAgent.destination = target.transform.position;
                navMeshAgent.Resume();
                
                Vector3 direction = target.transform.position - characterController.transform.position;
                direction.y = 0;

                SetLocalMoveDirection(characterController, direction, true);
                characterController.transform.forward = Vector3.Slerp(characterController.transform.forward, direction, rotateSpeed * Time.deltaTime);
            }

            ExecuteEvents.Execute<IAnimator>(characterController.gameObject, null, (moveState, _) =>
            {
                moveState.SetAnimatorSpeed(navMeshAgent.speed);
            });
        }
    }
}
