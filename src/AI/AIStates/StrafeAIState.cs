/*
 * Middle-range state. Building it turns strafing on and sets the strafe move state. Update sends
 * the agent to DefaultAIState beyond 3 units and to AttackAIState under 1.5 units. The coroutine
 * lets champion agents trigger a warning jump attack at random intervals.
 */
using System.Collections;
using UnityEngine;
using UnityFramework.EventSystems;
using UnityFramework.GameObj.Actors;
using UnityFramework.GameObj.Actors.MoveStates;
using UnityFramework.Misc;

namespace UnityFramework.AI.AIStates
{
    public class StrafeAIState : IAIState
    {
        #region Fields

        GameObject agent;
        public bool IsChampion { get; set; }

        #endregion

        #region Constructors

        public StrafeAIState(GameObject agent)
        {
            this.agent = agent;

            ExecuteEvents.Execute<IAnimator>(this.agent, null, (executeObject, actionData) => executeObject.SetStrafing(true));
            ExecuteEvents.Execute<IMove>(this.agent, null, (executeObject, actionData) => executeObject.SwitchState(new AgentStrafeMoveState()));
        }

        #endregion

        #region Methods

        public void Update(CharacterController characterController, GameObject target)
        {
            float distanceToTarget = Vector3.Distance(target.transform.position, characterController.transform.position);

            // A single distance cannot be both above 3 and below 1.5, so at most one of the two
            // switches fires per call.
            if (distanceToTarget > 3f)
            {
                ExecuteEvents.Execute<IAIController>(agent, null, (executeObject, actionData) => executeObject.SwitchState(new DefaultAIState(agent)));
            }

            if (distanceToTarget < 1.5f)
            {
                ExecuteEvents.Execute<IAIController>(agent, null, (executeObject, actionData) => executeObject.SwitchState(new AttackAIState(agent)));
            }
        }

        public void SetIsChampion(bool isChampion)
        {
            IsChampion = isChampion;
        }

        public IEnumerator Coroutine()
        {
            while (true)
            {
                // The flag is read on every pass, so a later SetIsChampion call takes effect on
                // the next pass. Each new state starts with it false.
                if (IsChampion)
                {
                    ExecuteEvents.ExecuteDown<IAnimator>(agent, null, (executeObject, actionData) => executeObject.TriggerWarningJumpAttackAnimation());
                }

                // The loop waits 0 to 1 seconds on every pass, champion or not, so it always
                // yields.
                yield return new WaitForSeconds(Random.Range(0f, 1f));
            }
        }

        #endregion
    }
}
