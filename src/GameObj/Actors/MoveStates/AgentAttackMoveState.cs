/*
 * Move state for an agent that is attacking. It keeps the nav agent at zero speed and turns the
 * actor toward the target on the horizontal plane. Meanwhile it eases the animator's local move
 * direction toward zero.
 */
namespace UnityFramework.GameObj.Actors.MoveStates
{
    using UnityEngine;
    using UnityEngine.AI;


    using UnityFramework.Misc;
    using UnityFramework.EventSystems;

    public class AgentAttackMoveState : DefaultMoveState, IMoveState
    {
        public AgentAttackMoveState(Vector3 localMoveDirection)
        {
            // Taking the previous local direction lets the animator blend continue from where the
            // last state left it instead of restarting from zero.
            this.localMoveDirection = localMoveDirection;
        }

        public new void Locomotion(CharacterController characterController, NavMeshAgent navMeshAgent, GameObject target, float speed, float x, float z)
        {
            // Speed is zeroed before the target check so that the animator always receives 0
            // below.
            navMeshAgent.speed = 0;

            if(target != null && navMeshAgent.isOnNavMesh)
            {
                navMeshAgent.Stop();

                Vector3 direction = target.transform.position - characterController.transform.position;
                direction.y = 0;

                SetLocalMoveDirection(characterController, Vector3.zero, true);
                characterController.transform.forward = Vector3.Slerp(characterController.transform.forward, direction, rotateSpeed * Time.deltaTime);
            }

            ExecuteEvents.Execute<IAnimator>(characterController.gameObject, null, (moveState, _) =>
            {
                moveState.SetAnimatorSpeed(navMeshAgent.speed);
            });
        }
    }
}
