/*
 * Holds a gem count and pushes each new value to IGemUI handlers on this object and its children
 * whenever the count is incremented or reset to zero.
 */
using UnityEngine;
using UnityFramework.UI;
using UnityFramework.EventSystems;

namespace UnityFramework.GameObj.Actors
{
	public class Inventory : MonoBehaviour, IInventory
	{
		public int gemCount;

		//InventoryUI
		public int GetGemCount()
		{
			return gemCount;
		}

		public void IncrementGemCount()
		{
			gemCount++;

			gameObject.ExecuteAcrossAndDown<IGemUI>((gemUI, target) => gemUI.SetGemUI(gemCount));
		}

		public void Reset()
		{
			gemCount = 0;
			
			gameObject.ExecuteAcrossAndDown<IGemUI>((gemUI, target) => gemUI.SetGemUI(gemCount));
		}
	}
}
