/*
 * While enabled, switches this object's collider on or off every 0.1 seconds to match whether the
 * assigned renderer is visible to any camera, so the collider can lag visibility by up to one
 * tick.
 */
using UnityEngine;
using System.Collections;

namespace UnityFramework.GameObj.Coroutines
{
	[RequireComponent(typeof(Collider))]
	public class DisableColliderIfRendererNotVisible : MonoBehaviour
	{
		public Renderer renderer;
		private Collider collider;

		public void Awake()
		{
			collider = GetComponent<Collider>();
		}

		public void OnEnable()
		{
			StartCoroutine(CheckIfRendererIsVisibile());
		}

		public IEnumerator CheckIfRendererIsVisibile()
		{
			while(true)
			{

				if(renderer.isVisible)
				{
					collider.enabled = true;
				}
				else
				{
					collider.enabled = false;
				}

				//Yield
				yield return new UnityEngine.WaitForSeconds(0.1f);
			}
		}
	}
}
