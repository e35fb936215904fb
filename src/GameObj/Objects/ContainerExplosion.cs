/*
 * On Start, plays the item sound once and spawns every item prefab just above this object with a
 * random yaw. Each item is parented here so a Gem can read its launch point from the parent.
 */
using UnityEngine;
using System.Collections.Generic;
using FMODUnity;

namespace UnityFramework.GameObj.Objects
{
	public class ContainerExplosion : MonoBehaviour
	{
		public List<GameObject> itemPrefabs;

		[EventRef]
		public string itemSFX;

		public void Start()
		{
			RuntimeManager.PlayOneShot(itemSFX, transform.position);

			foreach(GameObject itemPrefab in itemPrefabs)
			{
				GameObject item = (GameObject)Instantiate(itemPrefab, transform.position + Vector3.up * 0.25f, Quaternion.Euler(0.0f, Random.Range(0, 360), 0.0f));
				item.transform.SetParent(gameObject.transform);
			}
		}
	}
}
