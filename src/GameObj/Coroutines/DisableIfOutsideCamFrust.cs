/*
 * While enabled, checks every 0.1 seconds whether this object's position lies inside the main
 * camera's view, widened by cameraPadding. It then enables or disables the listed collider,
 * NavMeshAgent, behaviours and game objects to match.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace UnityFramework.GameObj.Coroutines
{
	public class DisableIfOutsideCamFrust : MonoBehaviour
	{
		public float cameraPadding = 0.1f;

		public Collider collider;
		public NavMeshAgent navMeshAgent;
		public List<MonoBehaviour> monoBehaviours;
		public List<GameObject> gameObjects;


		public void OnEnable()
		{
			StartCoroutine(CheckCameraFrustrumCoroutine());
		}

		private IEnumerator CheckCameraFrustrumCoroutine()
		{
			while(true)
			{
				CheckCameraFrustrum();

				yield return new UnityEngine.WaitForSeconds(0.1f);
			}
		}

		private void CheckCameraFrustrum()
		{
			Vector3 screenPoint = Camera.main.WorldToViewportPoint(transform.position);

			// Viewport x and y run from 0 to 1 across the screen, and z is the depth in front of
			// the camera. With padding 0.1, a point at x 1.05 still counts as visible but one at x
			// 1.15 does not.
			if(screenPoint.z > -cameraPadding && screenPoint.x > -cameraPadding && screenPoint.x < 1.0f + cameraPadding && screenPoint.y > -cameraPadding && screenPoint.y < 1.0f + cameraPadding)
			{
				//IsVisibile
				if(collider != null) collider.enabled = true;
				if(navMeshAgent != null) navMeshAgent.enabled = true;
				foreach(MonoBehaviour monoBehaviour in monoBehaviours) monoBehaviour.enabled = true;
				foreach(GameObject gameObject in gameObjects) gameObject.SetActive(true);
				
			}
			else
			{
				//Not Visible
				if(collider != null) collider.enabled = false;
				if(navMeshAgent != null) navMeshAgent.enabled = false;
				foreach(MonoBehaviour monoBehaviour in monoBehaviours) monoBehaviour.enabled = false;
				foreach(GameObject gameObject in gameObjects) gameObject.SetActive(false);
			}
		}
	}
}
