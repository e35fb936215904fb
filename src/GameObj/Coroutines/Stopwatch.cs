/*
 * Counts down from maxMinutes and maxSeconds once Reset is called, and Reset also restarts any
 * countdown already running. Every 0.1 seconds it sends the remaining time to IStopwatchUI
 * handlers on this object and below, and it calls TimeUp on an IUIController up the hierarchy when
 * time runs out.
 */
using System.Collections;
using UnityEngine;
using UnityFramework.EventSystems;
using UnityFramework.UI;

namespace UnityFramework.GameObj.Coroutines
{
	public class Stopwatch : MonoBehaviour, IStopwatch
	{
		public int maxMinutes;
		public int maxSeconds;

		private System.TimeSpan maxTimeSpan;

		public void Reset()
		{
			//Stop
			StopAllCoroutines();

			//Set Max Time
			maxTimeSpan = new System.TimeSpan(0, maxMinutes, maxSeconds);

			//Start Stopwatch
			StartCoroutine(StartStopwatch());
		}

		public IEnumerator StartStopwatch()
		{
			//Start Timer
			System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
			stopwatch.Start();

			//Update Timer
			while(true)
			{
				//Timer UI
				gameObject.ExecuteAcrossAndDown<IStopwatchUI>((stopwatchUI, target) => stopwatchUI.SetStopwatchUI(maxTimeSpan - stopwatch.Elapsed));
				
				//Check
				if(stopwatch.Elapsed > maxTimeSpan)
				{
					// The last value sent to the UI is slightly negative, because elapsed time
					// must exceed the limit before this branch runs.
					gameObject.ExecuteUp<IUIController>((ui, target) => ui.TimeUp());
					break;
				}

				//Yield
				yield return new UnityEngine.WaitForSeconds(WaitForSeconds.Debug);
			}
		}
	}
}
