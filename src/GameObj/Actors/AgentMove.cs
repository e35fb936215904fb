using System.Collections;
using UnityEngine;
using UnityFramework.Misc;
using UnityFramework.GameObj.Actors.MoveStates;

namespace UnityFramework.GameObj.Actors
{
	public class AgentMove : Move, IMove
	{
		public bool isNavMeshAgentEnabled = true;

		float maxSpeed;

		public void Awake()
		{
			maxSpeed = speed;
		}

		public void Start()
		{
			base.Start();

			// Adds a random 0.005–0.01 to stoppingDistance so agents stop at slightly different
			// ranges.
			navMeshAgent.stoppingDistance = navMeshAgent.stoppingDistance + Random.Range(0.005f, 0.01f);

			//MoveState
			moveState = new AgentDefaultMoveState();
		}

		/// <summary>
		/// OnEnable runs before Start on first enable, so moveState is set here too.
		/// </summary>
		public void OnEnable()
		{
			//StopAllCoroutines
			StopAllCoroutines();

			//MoveState
			moveState = new AgentDefaultMoveState();

			//SetSpeed
			StartCoroutine(SetSpeed());
		}

		public void Update()
		{
			if(isNavMeshAgentEnabled)
			{
				//Move State
				moveState.Locomotion(characterController, navMeshAgent, target, speed, 0, 0);
			}
		}

		public void Disable()
		{
			//Base
			base.Disable();

			//NavMeshAgent
			isNavMeshAgentEnabled = false;
		}

		public void Enable()
		{
			//Base
			base.Enable();

			//NavMeshAgent
			isNavMeshAgentEnabled = true;
		}

		//Locomotion
		public IEnumerator SetSpeed()
		{
			// Speed at Awake is the base; every 2 s speed is redrawn within ±0.75 of it, e.g. base 4
			// gives 3.25–4.75.
			while(true)
			{
				//Defaults Speed
				speed = maxSpeed;

				//Randomize Speed
				speed = Random.Range(speed-0.75f, speed+0.75f);

				//Yiled
				yield return new WaitForSeconds(2f);
			}
		}
	}
}
