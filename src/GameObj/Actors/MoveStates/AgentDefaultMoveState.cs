/*
 * Move state for an agent that chases its target over the NavMesh at the given speed. It stands
 * still when there is no target or it is off the mesh, and reports the speed it set to the
 * animator. Its slide is slower and longer than the base one.
 */
namespace UnityFramework.GameObj.Actors.MoveStates
{
    using UnityEngine;
    using UnityEngine.AI;

    using System.Collections;

    using UnityFramework.Misc;
    using UnityFramework.EventSystems;

    public class AgentDefaultMoveState : DefaultMoveState, IMoveState
    {
        /// <summary>
        /// This field hides the base slideSpeed of 2, and the Slide override below reads it. At 0.5
        /// units/s for 0.3 s, the slide moves about 0.15 units.
        /// </summary>
        float slideSpeed = 0.5f;

        public new void Locomotion(CharacterController characterController, NavMeshAgent navMeshAgent, GameObject target, float speed, float x, float z)
        {
            if(target != null && navMeshAgent.isOnNavMesh)
            {
                navMeshAgent.speed = speed;
                navMeshAgent.destination = target.transform.position;
                navMeshAgent.Resume();
            }
            else
            {
                navMeshAgent.speed = 0;
            }

            ExecuteEvents.Execute<IAnimator>(characterController.gameObject, null, (moveState, _) =>
            {
                moveState.SetAnimatorSpeed(navMeshAgent.speed);
            });
        }
        
        public override IEnumerator Slide(CharacterController characterController)
        {
            for(float t = 0.0f; t < 0.3f; t += Time.deltaTime)
            {
                if(characterController.gameObject.activeSelf)
                {
                    characterController.Move(characterController.transform.forward * slideSpeed * Time.deltaTime);
                }

                yield return null;
            }
        }
    }
}
