/*
 * Drives an actor's movement by handing the work to a swappable IMoveState. Locomotion is gated by
 * an enabled flag and scales the base speed. Special moves, triggered by animation events, run as
 * coroutines on this component using whichever state is current. Footstep, impact and attack
 * events play sounds or spawn effects at the actor's position. Other code changes behaviour
 * through SwitchState and SetTarget. The target is passed to every state call that takes one, and
 * the states choose between free, strafing or agent movement by whether it is null.
 */
namespace UnityFramework.GameObj.Actors
{
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityEngine.EventSystems;
	using UnityEngine.Events;
    using UnityEngine.AI;


    using FMODUnity;

    using UnityFramework.EventSystems;
    using UnityFramework.GameObj.Actors.MoveStates;
    using UnityFramework.Misc;
    using Extensions;
    using GameObject = UnityEngine.GameObject;

    [RequireComponent(typeof(Animator))]
    [RequireComponent(typeof(CharacterController))]
    [RequireComponent(typeof(NavMeshAgent))]
    public class Move : MonoBehaviour, IMove
    {
		public GameObject rollImpactEffect;
		public GameObject jumpImpactEffect;
        public CharacterController characterController;
        public NavMeshAgent navMeshAgent;
        
        Animator animator;

		[EventRef]
		public string jumpImpactSFX;

		[EventRef]
		public string jumpAttackSFX;

        [EventRef]
        public string footstepSFX;

        public IMoveState moveState;

        bool isControllerEnabled = true;

        public float speed = 5f;
        
        public GameObject target = null;

        #region Unity Functions
        // Use this for initialization
        public void Start()
        {
            animator = GetComponent<Animator>();
            
            characterController = GetComponent<CharacterController>();
            // Dividing by the y scale compensates for the object's scale; for example, a y scale
            // of 2 turns a radius of 0.5 into 0.25.
            characterController.radius /= gameObject.transform.localScale.y;

            navMeshAgent = GetComponent<NavMeshAgent>();
            // The agent radius is fixed at 0.25 divided by the y scale, so a y scale of 2 gives
            // 0.125, replacing whatever the component held.
            navMeshAgent.radius = 0.25f / gameObject.transform.localScale.y;

            moveState = new AgentDefaultMoveState();
            moveState = new DefaultMoveState();
        }

        public void SwitchState(IMoveState moveState)
        {
            this.moveState = moveState;
        }
        #endregion
        
        #region Move

        public void Locomotion(float x, float z, float currentSpeed)
        {
            if(isControllerEnabled)
            {
                // The state receives the base speed times the caller's factor (for example 5 × 0.5
                // = 2.5) along with the current target. While disabled, nothing moves here and no
                // gravity is applied.
                moveState.Locomotion(characterController, navMeshAgent, target, speed * currentSpeed, x, z);
            }
        }
        #endregion

        #region Animation Events

        public void StrafeFootstepSFX()
        {
            // Strafe footsteps play only when the animator's Speed is above zero.
            if(animator.GetFloat("Speed") > 0)
            {
                RuntimeManager.PlayOneShot(footstepSFX, transform.position);
            }
        }

        public void WalkFootstepSFX()
        {
            // Walk and run split at 0.6, so for any Speed exactly one of the two events plays a
            // footstep.
            if(animator.GetFloat("Speed") < 0.6f)
            {
                RuntimeManager.PlayOneShot(footstepSFX, transform.position);
            }
        }

        public void RunFootstepSFX()
        {
            if(animator.GetFloat("Speed") >= 0.6f)
            {
                RuntimeManager.PlayOneShot(footstepSFX, transform.position);
            }
        }

        public void Slide()
        {
            // The coroutine captures the state that is current at this call, so it runs to the end
            // even if SwitchState replaces that state meanwhile.
            StartCoroutine(moveState.Slide(characterController));
        }

        public void Knockback(float knockbackDistance)
        {
            StartCoroutine(moveState.Knockback(characterController, knockbackDistance));
        }

        public void Roll()
        {
            StartCoroutine(moveState.Roll(characterController));
        }

        public void Backflip()
        {
            StartCoroutine(moveState.Backflip(characterController));
        }

        public void JumpRight()
        {
            StartCoroutine(moveState.JumpRight(characterController, target));
        }
        
        public void JumpLeft()
        {
            StartCoroutine(moveState.JumpLeft(characterController, target));
        }

        public void JumpAttack()
        {
            StartCoroutine(moveState.JumpAttack(characterController, target));
        }

        public void JumpAttackSFX()
        {
            RuntimeManager.PlayOneShot(jumpAttackSFX, transform.position);
        }

        public void RollImpactEffect()
        {
            gameObject.InstantiateThenDestroy(rollImpactEffect, 3);
        }

        public void JumpImpactEffect()
        {
            gameObject.InstantiateThenDestroy(jumpImpactEffect, 3);
        }

        public void JumpImpactSFX()
        {
            RuntimeManager.PlayOneShot(jumpImpactSFX, transform.position);
        }

        #endregion

        #region Functions

        /// <summary>
        /// Only Locomotion checks this flag. Special moves, sounds and direction setters still act
        /// while disabled.
        /// </summary>
        public void Disable()
        {
            isControllerEnabled = false;
        }

        public void Enable()
        {
            isControllerEnabled = true;
        }

        public void SetTarget(GameObject gameObject)
        {
            target = gameObject;
        }

        public void SetMoveDirection(float x, float z)
        {
            moveState.SetMoveDirection(x, z);
        }

        //Set animation
        public void SetLocalMoveDirection()
        {
            // Sends the state's last world move direction to the animator without lerping, so the
            // blend jumps straight to it.
            moveState.SetLocalMoveDirection(characterController, moveState.GetMoveDirection(), false);
        }
        #endregion
    }
}
