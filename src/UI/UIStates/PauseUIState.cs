using UnityEngine;
using UnityFramework.Rendering;
using UnityFramework.EventSystems;

/**
 * A UIState used to pause the game, it will stop any actions from happening in game.
 */
namespace UnityFramework.UI.UIStates
{
    public class PauseUIState : UIState
    {
        /// <summary>
        /// The same Start button that paused the game resumes it, with the negative sound so the
        /// two presses can be told apart.
        /// </summary>
        public override void UIUpdate(GameObject gameObject)
        {
            if (UnityEngine.Input.GetButtonDown(Input.Axis.Start))
            {
                ExecuteEvents.Execute<IUIController>(gameObject, null, (clickListener, data) => clickListener.PlayNegativeSFX());
                ExecuteEvents.Execute<IUIController>(gameObject, null, (uiController, hit) => uiController.ReturnToGame());
            }
        }


        public void PauseGame(GameObject gameObject)
        {
            // With the time scale at zero, anything driven by scaled delta time stops, but
            // unscaled timers and input keep working.
            Time.timeScale = 0;

            //minimap camera
            ExecuteEvents.ExecuteUp<IMiniMapCamera>(gameObject, null, (miniMapCamera, data) => miniMapCamera.Enable(false));
        }
    }
}
