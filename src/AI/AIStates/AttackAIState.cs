/*
 * Close-range state. Building it turns strafing on and gives the mover an attack move state aimed
 * along the agent's forward. Update returns to StrafeAIState once the target is beyond 1.5 units,
 * while Coroutine keeps triggering the warning attack animation.
 */
using System.Collections;
using UnityEngine;
using UnityFramework.EventSystems;
using UnityFramework.GameObj.Actors;
using UnityFramework.GameObj.Actors.MoveStates;
using UnityFramework.Misc;

namespace UnityFramework.AI.AIStates
{
    public class AttackAIState : IAIState
    {
        #region Fields

        GameObject agent;
        public bool IsChampion { get; set; }

        #endregion

        #region Constructors

        public AttackAIState(GameObject agent)
        {
            this.agent = agent;

            ExecuteEvents.Execute<IAnimator>(this.agent, null, (executeObject, actionData) => executeObject.SetStrafing(true));
            // Vector3 is a struct, so the forward direction is copied here and stays fixed at the
            // moment the state is built.
            ExecuteEvents.Execute<IMove>(this.agent, null, (executeObject, actionData) => executeObject.SwitchState(new AgentAttackMoveState(agent.transform.forward)));
        }

        #endregion

        #region Methods

        public void Update(CharacterController characterController, GameObject target)
        {
            float distanceToTarget = Vector3.Distance(target.transform.position, characterController.transform.position);

            // Example: at 1.6 units the agent goes back to strafing. StrafeAIState switches to
            // attack below 1.5, so at exactly 1.5 neither state switches.
            if (distanceToTarget > 1.5f)
            {
                ExecuteEvents.Execute<IAIController>(agent, null, (executeObject, actionData) => executeObject.SwitchState(new StrafeAIState(agent)));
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
                ExecuteEvents.ExecuteDown<IAnimator>(agent, null, (executeObject, actionData) => executeObject.TriggerWarningAttackAnimation());
                // The float Random.Range includes both ends, so the pause between warnings is
                // anywhere from 0 to 2 seconds, zero included.
                yield return new WaitForSeconds(Random.Range(0f, 2f));
            }
        }

        #endregion
    }
}
