using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/**
 * A state object containing all actions that stay on one UI panel.
 */
namespace UnityFramework.UI.UIStates
{
    /// <summary>
    /// Every state starts hidden with its children inactive; a controller is expected to enable it.
    /// </summary>
    public class UIState : MonoBehaviour, IUIState
    {
        public delegate void Events();
        public bool isEnabled { get; set; }
        public Button defaultButton;


        public void Start()
        {
            isEnabled = false;
            SetChildrenActive(false);
        }


        /**
         * Set the default button as the selected GameObject. Only information inside here will have
         * an affect; other classes will add to this effect (i.e FadeInButton...).
         */
        public virtual void SetDefaultButtonAsSelected()
        {
            if (defaultButton != null)
            {
                EventSystem.current.SetSelectedGameObject(defaultButton.gameObject);
            }
        }


        public void SetChildrenActive(bool isActive)
        {
            Extensions.GameObject.SetChildrenActive(this.gameObject, isActive);
        }


        public IEnumerator FadeInButton(Button button, Text text)
        {
            // The button stays disabled for the whole fade so it cannot be pressed while it is
            // still invisible.
            button.interactable = false; //prevent button input
            yield return StartCoroutine(FadeIn(text));
            button.interactable = true; //enable button input

            //if the passed button is the default button, then apply setting it as the selected GameObject
            if (button == defaultButton)
            {
                EventSystem.current.SetSelectedGameObject(null);    //left in for force of habit more than anything
                EventSystem.current.SetSelectedGameObject(defaultButton.gameObject);
            }
        }


        /**
         * Fade a text element in slowly by enlarging it's alpha channel.
         */
        public IEnumerator FadeIn(Text text)
        {
            Color newColor = text.color;
            newColor.a = 0;
            text.color = newColor;
            // This object is created and never yielded, so there is no two second wait before the
            // fade.
            new WaitForSeconds(2f);

            // Unscaled time lets the fade run while the game is paused. Each step is capped at
            // 0.2, so one long frame cannot finish the fade; a full fade takes about one second.
            for (float t = 0f; t < 1f; t += Mathf.Clamp(Time.unscaledDeltaTime, 0f, 0.2f))
            {
                newColor.a = Mathf.Lerp(0f, 1f, t);
                text.color = newColor;
                yield return null;
            }

            newColor.a = 1f;
            text.color = newColor;
        }


        public virtual void UIUpdate(GameObject gameObject)
        {
        }
    }
}
