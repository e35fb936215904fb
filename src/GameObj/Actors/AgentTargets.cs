/*
 * Agent variant of Targets: every 0.01 seconds it recomputes the closest target, and only when
 * that differs from the previous pick does it pass it to IMove handlers through ExecuteUp. It does
 * no icon, lock-on or champion handling.
 */
using System.Collections;
using UnityEngine;
using UnityFramework.EventSystems;

namespace UnityFramework.GameObj.Actors
{
	public class AgentTargets : Targets , ITarget {
        public void OnEnable()
        {
            StartCoroutine(UpdateCoroutine());
        }

        public IEnumerator UpdateCoroutine()
        {
            while (true)
            {
                target = GetClosestTarget();

                if (target != oldTarget)
                {
                    ExecuteEvents.ExecuteUp<IMove>(gameObject, null, (x, y) => x.SetTarget(target));
                }

                oldTarget = target;
                yield return new WaitForSeconds(0.01f);
            }
        }
	}
}
