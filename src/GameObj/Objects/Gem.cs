/*
 * A pickup that is blasted out of its parent on Start, then drawn toward whatever collider stays
 * in trigger contact. It is collected by an IInventory up that collider's hierarchy. Pickup is
 * ignored for the first 0.75 seconds so the launch can play out.
 */
using UnityEngine;
using System.Collections;
using FMODUnity;
using UnityFramework.EventSystems;
using UnityFramework.GameObj.Actors;

namespace UnityFramework.GameObj.Objects
{
	[RequireComponent(typeof(Rigidbody))]
	public class Gem : MonoBehaviour
	{
		private float maxPower = 1000F;
		private float offset = -0.4f;
		private float maxRadius = 2.0F;
		private float upwardsModifier = 0.2F;

		private Rigidbody rigidbody;
		private bool isEnabled = false;

		[EventRef]
		public string pickUpSFX;

		public void Start()
		{
			rigidbody = GetComponent<Rigidbody>();

			// The blast centre sits up to 0.75 to either side of the parent along its right axis
			// and 0.4 behind it along its forward axis, with force 1000 and radius 2.
			Vector3 explosionPos = transform.parent.position + transform.parent.right * Random.Range(-0.75f, 0.75f);
			Vector3 explOffset = transform.parent.forward * offset;

			rigidbody.AddExplosionForce(maxPower, explosionPos + explOffset, maxRadius, upwardsModifier);

			StartCoroutine(SetIsEnabled());
		}

		public IEnumerator SetIsEnabled()
		{
			while(true)
			{
				yield return new WaitForSeconds(0.75f);
				isEnabled = true;
				break;
			}
		}

		public void OnTriggerStay(Collider other)
		{
			if(isEnabled)
			{
				Vector3 target = other.gameObject.transform.position + Vector3.up * 0.5f;

				//Update Position
				transform.position = Vector3.Lerp(transform.position, target, 7.5f * Time.deltaTime);

				// Each step closes 7.5 times deltaTime of the gap, about 15% at 0.02 s. The gem is
				// collected once it comes within 0.5 of a point 0.5 above the other object.
				if(Vector3.Distance(transform.position, target) < 0.5f)
				{
					//Increment Gem Coutner
					other.gameObject.ExecuteUp<IInventory>((inventory, gameObject) => inventory.IncrementGemCount());

					//Play Sound Effect
					RuntimeManager.PlayOneShot(pickUpSFX, transform.position);

					//Destroy Gem
					Destroy(gameObject);
				}
			}
		}
	}
}
