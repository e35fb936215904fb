/*
 * Destroys this whole object once its child AgentTargets object has been deactivated. The check
 * begins after a 5 second delay, then runs every frame until the object is destroyed.
 */
using System.Collections;
using UnityEngine;
using UnityFramework.GameObj.Actors;

namespace UnityFramework.GameObj.Coroutines
{
	public class DestroyAgentIfOutOfRange : MonoBehaviour
	{
		private AgentTargets agentTargets;

		public void Start()
		{
			//Component
			agentTargets = GetComponentInChildren<AgentTargets>();

			//Coroutine
			StartCoroutine(CheckIfOutOfRange());
		}

		public IEnumerator CheckIfOutOfRange()
		{
			yield return new UnityEngine.WaitForSeconds(5.0f);

			while(true)
			{
				//Component
				if(!agentTargets.gameObject.activeSelf)
				{
					Destroy(gameObject);
					break;
				}

				//Yield
				yield return null;
			}
		}
	}
}
