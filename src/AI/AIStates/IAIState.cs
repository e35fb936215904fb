/*
 * Contract for AI states: a per-frame Update against a target, a coroutine started on each switch,
 * and a champion flag.
 */
using System.Collections;
using UnityEngine;

namespace UnityFramework.AI.AIStates
{
    public interface IAIState
    {
        bool IsChampion { get; set; }

        void SetIsChampion(bool isChampion);
        void Update(CharacterController characterController, GameObject target);
        IEnumerator Coroutine();
    }
}
