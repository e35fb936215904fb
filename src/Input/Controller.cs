using FMODUnity;               // Paths to some of our sound effect and emitter events are stored as string arguments (eventPath) in C# methods or Unity serialized fields
using System;                  // Base class library functionality, such as value types, event handlers, interfaces, attributes, and processing exceptions
using UnityEngine;             // Access to Unity's graphics, input, physics, audio, animation, networking, analytics, and asset APIs
using UnityFramework.EventSystems;  // Event dispatch helpers used to send messages to the handlers on this object, its children and its parents
using UnityFramework.GameObj.Actors;  // Character, interactable, and other controllable object interfaces
using UnityFramework.GameObj.Actors.MoveStates;  // Derived move state classes, which each define how our parent class's movement is controlled or manipulated
using UnityFramework.Misc;     // Animator control interfaces
using UnityFramework.Rendering;   // Base class or interface definitions for our rendering cameras
using UnityFramework.Rendering.CameraStates;  // Derived camera state classes, which each define how our top level camera's positions, angles and movements are manipulated or controlled

namespace UnityFramework.Input
{
	/// <summary>
    /// This script defines a list of actions which occur in response to input key press events. This input controller defines the key inputs for the player's character.
    /// The class also manages any state transitions from player character input, localised to their camera and character only. The controller has no influence over the state of any
    /// other elements, which require changes for the player action to take full effect.
    /// 
    /// Also responsible for key presses related to camera turning and target lock on.
    /// </summary>
	[RequireComponent (typeof (Animator))]
	public class Controller : MonoBehaviour, IController
	{
		// The rate at which the speed falls off when the object ceases to move
		private float fallOffSpeed = 3f;
		
		// The speed the character is travelling at
		private float currentSpeed = 0f;
		
		// Reference to the animator attached to the current character
		private Animator animator;  
        		
		// The lock on target for the current player
		private GameObject target;     
		/// <summary>
		/// Starts true and is passed by reference to Axis.GetAxisUp, so that call can change it
		/// between frames. Only the lock-on release branch uses it.
		/// </summary>
		private bool isLockOnUp = true;
		/// <summary>
		/// Passed by reference to Axis.GetAxisDown, and also read by the roll or jump branch. When
		/// it is true, a dodge picks a directional jump from the animator's LocalX and LocalZ
		/// values. If their magnitudes are equal, for example both 0 with no movement input, no
		/// animation is triggered at all. When it is false, a plain roll is triggered.
		/// </summary>
		private bool isLockOnDown = false;
        /// <summary>
        /// While this is false, Update does nothing. currentSpeed keeps its last value without
        /// falling off, and no animator, move or camera messages are sent until input is enabled
        /// again.
        /// </summary>
        private bool isEnabled = true;

        // Reference to the lock on active flag parameter sound emitter
        [EventRef]
        public string lockOnSFX;

		// Reference to the lock on release flag parameter sound emitter
        [EventRef]
        public string releaseLockOnSFX;
		
        // Get reference to required components and script instances attached to this parent class
		public void Start ()
		{
			// Get local reference to animator parameters
			animator = GetComponent<Animator>();
		}
		
		// Manage key press actions from the player
        public void Update()
        {
            // Player input is only actioned while game input is enabled
            if (isEnabled == true)
            {
                // Check the inputs for any move or movement controls
                float x = UnityEngine.Input.GetAxis("MoveHorizontal");
                // The stick magnitude is clamped so diagonals don't run faster than straight
                // movement. For example, x = 1 and z = 1 gives about 1.414, which is clamped to 1.
                // With no input, the speed drops by 3 per second, so a speed of 1 reaches 0 in
                // about a third of a second. x and z are also reused further down as the dodge
                // direction, so they must stay in scope for the whole of Update.
                float z = UnityEngine.Input.GetAxis("MoveVertical");

                // Check for any change to character movement as defined by the current move state transition
                if (x != 0f || z != 0f)
                {
                    // Set the current speed of the character, used to check against values in the animator
                    currentSpeed = Mathf.Clamp01(new Vector2(x, z).magnitude);

                    // Provide a local note to the animation controller to update the animation parameters
                    ExecuteEvents.Execute<IAnimator>(gameObject, null, (a, b) => a.SetAnimatorSpeed(currentSpeed));

                    // Provide a move state change which specifies the expected speed for the locomotion calculation
                    ExecuteEvents.Execute<IMove>(gameObject, null, (a, b) => a.Locomotion(x, z, currentSpeed));
                }
                else
                {
                    // Fall off the speed in a linear way based on the time passed since the last frame
                    currentSpeed = Mathf.Clamp01(currentSpeed - fallOffSpeed * Time.deltaTime);

                    // Provide a local note to the animation controller to update the animation parameters
                    ExecuteEvents.Execute<IAnimator>(gameObject, null, (a, b) => a.SetAnimatorSpeed(currentSpeed));

                    // Provide a move state change which specifies the expected speed for the locomotion calculation
                    ExecuteEvents.Execute<IMove>(gameObject, null, (a, b) => a.Locomotion(0f, 0f, currentSpeed));
                }

                // Check the inputs for any camera look angle controls
                float angle = UnityEngine.Input.GetAxis(Axis.CameraHorizontal);

                // If using the mouse and the right mouse button is depressed, then override the input value to use instead mouse motion as an input, scaled by camera sensitivity
                if (UnityEngine.Input.GetMouseButton(1))
                {
                    // The mouse value replaces the stick value rather than adding to it. Holding
                    // the right button without moving the mouse therefore gives 0, and the reset
                    // branch below runs even if the stick is pushed.
                    angle = UnityEngine.Input.GetAxis("CameraHorizontalMouse") * Settings.cameraSensitivity;
                }

                // Check for a change to the player target lock on key input
                if (Axis.GetAxisDown(Axis.LockOn, ref isLockOnDown))
                {
                    // Play a UI sound when the player selects a target
                    RuntimeManager.PlayOneShot(lockOnSFX, default(Vector3));
								
					// Set the lock on target parameter using the local interface reference on the actor
                    ExecuteEvents.ExecuteDown<ITarget>(gameObject, null, (a, b) => a.SetLockOn(true));
					
					// Change the player state to strafe
					ExecuteEvents.Execute<IMove>(gameObject, null, (a, b) => a.SwitchState(new LockOnStrafeMoveState()));
					
					// Change the player animation state to strafe
					ExecuteEvents.Execute<IAnimator>(gameObject, null, (a, b) => a.SetStrafing(true));
					
                    // Change the camera state to use a target based camera, if a target is selected
                    if (target != null)
                    {
                        // The target or no-target camera is chosen only on the frame the lock-on
                        // input is pressed. A target set by SetTarget while lock-on is already
                        // held does not switch the camera until the next press.
                        ExecuteEvents.ExecuteUp<ICamera>(gameObject, null, (a, b) => a.SwitchState(new LockOnCameraState(true)));
                    }
                    else
                    {
                        ExecuteEvents.ExecuteUp<ICamera>(gameObject, null, (a, b) => a.SwitchState(new LockOnNoTargetCameraState(true)));
                    }
                }
                else if (Axis.GetAxisUp(Axis.LockOn, ref isLockOnUp))
                {
                    // Play a UI sound when the player deselects the current target
                    RuntimeManager.PlayOneShot(releaseLockOnSFX, default(Vector3));
                    
					// Set the lock on target parameter using the local interface reference on the actor
					ExecuteEvents.ExecuteDown<ITarget>(gameObject, null, (a, b) => a.SetLockOn(false));
					
					// Change the player state to default movement
					ExecuteEvents.Execute<IMove>(gameObject, null, (a, b) => a.SwitchState(new DefaultMoveState()));
					
					// Change the player animation state back from strafing
					ExecuteEvents.Execute<IAnimator>(gameObject, null, (a, b) => a.SetStrafing(false));
					
					// Change the camera state to default camera
					ExecuteEvents.ExecuteUp<ICamera>(gameObject, null, (a, b) => a.SwitchState(new DefaultCameraState()));
                }
				
				// If there is camera look input, turn the camera by that angle
                if (angle != 0)
                {
                    // The angle is sent every frame. Any non-zero reading passes through
                    // unchanged, and a zero reading sends 0.
                    ExecuteEvents.ExecuteUp<ICamera>(gameObject, null, (a, b) => a.SetHorizontalAngle(angle));
                }
                else
                {
                    // Reset the camera angle to directly behind the player
                    ExecuteEvents.ExecuteUp<ICamera>(gameObject, null, (a, b) => a.SetHorizontalAngle(0));
                }

                // Check for a player input change from key press on the attack animation
                if (UnityEngine.Input.GetButtonDown(Axis.Attack))
                {
                    // Pass a message on to the locomotion animation controller to change the animation to an attack
                    ExecuteEvents.ExecuteDown<IAnimator>(gameObject, null, (a, b) => a.TriggerAttackAnimation());
                }
				
				// Check for a player input change from key press on the roll or jump animation
                if (UnityEngine.Input.GetButtonDown(Axis.RollJump))
                {
                    // Set the player move direction from the current key inputs
                    ExecuteEvents.ExecuteDown<IMove>(gameObject, null, (a, b) => a.SetMoveDirection(x, z));
					
					// Change the player move direction to local coordinate space for model rotation calculation
                    ExecuteEvents.ExecuteDown<IMove>(gameObject, null, (a, b) => a.SetLocalMoveDirection());

                    // Read the local move direction from the animator to determine which direction the player is moving
                    if (isLockOnDown)
                    {
                        // If the forward or backward movement is larger than the sideways movement, jump forward or backward
                        if (Mathf.Abs(animator.GetFloat("LocalZ")) > Mathf.Abs(animator.GetFloat("LocalX")))
                        {
                            // If the z is greater than 0, the jump is to the forward
                            if (animator.GetFloat("LocalZ") > 0.0f)
                            {
                                // Pass a message on to the locomotion animation controller to change the animation to a jump attack
                                ExecuteEvents.ExecuteDown<IAnimator>(gameObject, null, (a, b) => a.TriggerJumpAttackAnimation());
                            }

                            // Else if the z is less than 0, the jump is to the backwards
                            else if (animator.GetFloat("LocalZ") < 0.0f)
                            {
                                // Pass a message on to the locomotion animation controller to change the animation to a backflip
                                ExecuteEvents.ExecuteDown<IAnimator>(gameObject, null, (a, b) => a.TriggerBackflipAnimation());
                            }
                        }
                        else if (Mathf.Abs(animator.GetFloat("LocalX")) > Mathf.Abs(animator.GetFloat("LocalZ")))
                        {
                            // If the x is greater than 0, the jump is to the right
                            if (animator.GetFloat("LocalX") > 0.0f)
                            {
                                // Pass a message on to the locomotion animation controller to change the animation to a jump to the right
                                ExecuteEvents.ExecuteDown<IAnimator>(gameObject, null, (a, b) => a.TriggerJumpRightAnimation());
                            }

                            // Else if the x is less than 0, the jump is to the left
                            else if (animator.GetFloat("LocalX") < 0.0f)
                            {
                                // Pass a message on to the locomotion animation controller to change the animation to a jump to the left
                                ExecuteEvents.ExecuteDown<IAnimator>(gameObject, null, (a, b) => a.TriggerJumpLeftAnimation());
                            }
                        }
                    }
                    else
                    {
                        // Pass a message on to the locomotion animation controller to change the animation to a roll in the move direction
                        ExecuteEvents.ExecuteDown<IAnimator>(gameObject, null, (a, b) => a.TriggerRollAnimation());
                    }
                }
            }
        }
		
		// Sets the current lock on target
		public void SetTarget(GameObject target)
		{
			// Null is allowed and means there is no target. The value is read only when lock-on is
			// pressed.
			this.target = target;
		}
		
        // Enables player input from the local controller script
        public void EnableGameInput(bool isEnabled)
        {
            // The flag is checked at the start of each Update. Any press or release that happens
            // while input is disabled is not acted on in that frame.
            this.isEnabled = isEnabled;
        }
	}
}
