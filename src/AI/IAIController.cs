/*
 * Event-system handler that states reach on their own agent to switch the AI state or set the
 * champion flag.
 */
using UnityEngine.EventSystems;
using UnityFramework.AI.AIStates;

namespace UnityFramework.AI
{
    public interface IAIController : IEventSystemHandler
    {
        void SetIsChampion(bool isChampion);
        void SwitchState(IAIState aiState);
    }
}
