/*
 * Idle state, and the state the controller starts in. Building it turns strafing off and sets the
 * default move state. Update moves to StrafeAIState once the target is within 2.5 units. Its
 * Coroutine yields once and ends, so this state has no timed behaviour.
 */
using System.Collections;
using UnityEngine;
using UnityFramework.EventSystems;
using UnityFramework.GameObj.Actors;
using UnityFramework.GameObj.Actors.MoveStates;
using UnityFramework.Misc;

namespace UnityFramework.AI.AIStates
{
    public class DefaultAIState : IAIState
    {
        #region Fields

        GameObject agent;
        public bool IsChampion { get; set; }

        #endregion

        #region Constructors

        public DefaultAIState(GameObject agent)
        {
            this.agent = agent;

            ExecuteEvents.Execute<IAnimator>(agent, null, (executeObject, actionData) => executeObject.SetStrafing(false));
            ExecuteEvents.Execute<IMove>(agent, null, (executeObject, actionData) => executeObject.SwitchState(new AgentDefaultMoveState()));
        }

        #endregion

        #region Methods

        public void Update(CharacterController characterController, GameObject target)
        {
            // This is the only state that checks target for null itself.
            if (target != null)
            {
                float distanceToTarget = Vector3.Distance(target.transform.position, characterController.transform.position);
                // Example: strafing switches back here only above 3, so an agent at 2.7 keeps its
                // current state. The 2.5 to 3 gap stops it flipping between states every frame.
                if (distanceToTarget < 2.5f)
                {
                    ExecuteEvents.Execute<IAIController>(agent, null, (executeObject, actionData) => executeObject.SwitchState(new StrafeAIState(agent)));
                }
            }
        }

        public void SetIsChampion(bool isChampion)
        {
            IsChampion = isChampion;
        }

        public IEnumerator Coroutine()
        {
            yield return null;
        }

        #endregion
    }
}
