/*
 * On Start, moves the object onto the closest NavMesh point in any area within 500 units of where
 * it was placed; if none is found, it logs an error and stays put.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityFramework.EventSystems;
using UnityFramework.GameObj.Actors.MoveStates;
using UnityFramework.GameObj.Coroutines;
using UnityFramework.Misc;

namespace UnityFramework.GameObj.Actors
{
	public class NavMeshInstantiator : MonoBehaviour
	{
		private void Start()
		{
			NavMeshHit navMeshHit = new NavMeshHit();

			if(NavMesh.SamplePosition(gameObject.transform.position, out navMeshHit, 500f, NavMesh.AllAreas))
			{
				gameObject.transform.position = navMeshHit.position;
			}
			else
			{
				UnityEngine.Debug.LogError("Could not find position on NavMesh!");
			}
		}
	}
}
