using FMODUnity;
using UnityEngine;

namespace UnityFramework.Audio.Behaviours
{
    /// <summary>
    /// Plays the chosen FMOD event once, at the animated object's position, every time the animator
    /// enters the state this behaviour is attached to.
    /// </summary>
    public class PlaySFX : StateMachineBehaviour
    {
        [EventRef]
        public string SFX;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // The sound is placed at the position on entry and does not follow the object
            // afterwards.
            RuntimeManager.PlayOneShot(SFX, animator.transform.position);
        }

        // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
        override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            
        }

        // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {

        }
    }
}
