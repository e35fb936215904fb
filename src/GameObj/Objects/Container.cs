/*
 * Handles a breakable container. Every ApplyDamage plays an impact sound and spawns a temporary
 * impact effect, and only the first one opens the container. Opening plays the open and item
 * sounds, flashes child meshes, triggers an impact animation up the hierarchy, spawns each item
 * prefab and marks the container open.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityFramework.EventSystems;
using UnityFramework.Extensions;
using UnityFramework.Mesh;
using UnityFramework.Misc;
using GameObject = UnityEngine.GameObject;

namespace UnityFramework.GameObj.Objects
{
	public class Container : MonoBehaviour, IContainer
	{
		public GameObject impactEffect;

		public List<GameObject> itemPrefabs;

		[EventRef]
		public string impactSFX;
		[EventRef]
		public string openSFX;
		[EventRef]
		public string itemSFX;

		private bool isOpen = false;

		public void ApplyDamage()
		{
			//Audio
			RuntimeManager.PlayOneShot(impactSFX, transform.position);

			//Instantiate And Destroy Impact Effect
			gameObject.InstantiateThenDestroy(impactEffect);

			//Open
			if(!isOpen)
				Open();
		}

		public void Open()
		{
			//Audio
			RuntimeManager.PlayOneShot(openSFX, transform.position);

			//Trigger Animations
			gameObject.ExecuteDown<IMeshEffects>((effects, target) => effects.ImpactFlash(3));
			gameObject.ExecuteUp<IAnimator>((animator, target) => animator.TriggerImpactAnimation());

			//Instantiate Items
			RuntimeManager.PlayOneShot(itemSFX, transform.position);

			foreach(GameObject itemPrefab in itemPrefabs)
			{
				// Items appear 0.25 above the container with a whole-degree yaw from 0 to 359.
				// They are parented to the container, which Gem relies on for its launch point.
				GameObject item = (GameObject)Instantiate(itemPrefab, transform.position + Vector3.up * 0.25f, Quaternion.Euler(0.0f, Random.Range(0, 360), 0.0f));
				item.transform.SetParent(gameObject.transform);
			}

			isOpen = true;
		}
	}
}
