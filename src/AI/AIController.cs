/*
 * Runs an agent's AI as one replaceable state. Start creates the default state, and Update hands
 * the character controller and target to that state each frame. States replace themselves by
 * calling SwitchState through the event system.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityFramework.AI.AIStates;
using UnityFramework.GameObj.Actors;

namespace UnityFramework.AI
{
    [RequireComponent(typeof(AgentMove))]
    public class AIController : MonoBehaviour, IAIController
    {
        AgentMove agentMove;
        IAIState aiState;

        #region Unity Methods

        public void Start()
        {
            agentMove = GetComponent<AgentMove>();
            aiState = new DefaultAIState(gameObject);
        }

        public void Update()
        {
            // Nothing runs until a target exists and the NavMesh agent is enabled, so states may
            // use target without checking it.
            if (agentMove.target != null && agentMove.isNavMeshAgentEnabled)
            {
                aiState.Update(agentMove.characterController, agentMove.target);
            }
        }

        #endregion

        #region Event Methods

        public void SetIsChampion(bool isChampion)
        {
            aiState.SetIsChampion(isChampion);
        }

        public void SwitchState(IAIState aiState)
        {
            // This stops every coroutine on this component, ending the previous state's loop so
            // that only the new state's Coroutine runs.
            StopAllCoroutines();
            this.aiState = aiState;
            StartCoroutine(aiState.Coroutine());
        }

        #endregion
    }
}
