using FMODUnity;
using UnityEngine;
using UnityEngine.UI;
using UnityFramework.EventSystems;
using UnityFramework.Input;
using UnityFramework.UI.UIStates;

namespace UnityFramework.UI
{
    /// <summary>
    /// The game flow over the UIState panels: one panel is shown at a time, and each message shows
    /// its panel first, then runs that panel's action with this GameObject so the HUD hears it.
    /// </summary>
    public class UIController : MonoBehaviour, IUIController
    {
        public MainMenuUIState mainMenuUIState;
        public GameUIState gameUIState;
        public PauseUIState pauseUIState;
        public UIState gameOverUIState;
        public UIState timeUpUIState;
        public CreditsUIState creditsUIState;

        [EventRef]
        public string selectedSFX;

        [EventRef]
        public string positiveSFX;

        [EventRef]
        public string negativeSFX;

        IUIState uiState;

        /// <summary>
        /// The title screen opens on the first Update, once every panel has hidden its children in
        /// its Start.
        /// </summary>
        public void Update()
        {
            if (uiState == null)
                ExitToTitleScreen();

            uiState.UIUpdate(gameObject);
        }

        /// <summary>
        /// The shown panel's buttons fade in before they can be pressed. Player input is on only
        /// while the game panel is shown.
        /// </summary>
        private void Show(IUIState newUIState)
        {
            if (uiState != null)
            {
                uiState.isEnabled = false;
                uiState.SetChildrenActive(false);
            }

            uiState = newUIState;
            uiState.isEnabled = true;
            uiState.SetChildrenActive(true);
            uiState.SetDefaultButtonAsSelected();
            var panel = (UIState)uiState;
            foreach (Button button in panel.GetComponentsInChildren<Button>())
                panel.StartCoroutine(panel.FadeInButton(button, button.GetComponentInChildren<Text>()));

            bool isGameInputEnabled = uiState == (IUIState)gameUIState;
            gameObject.ExecuteAcrossAndDown<IController>((controller, data) => controller.EnableGameInput(isGameInputEnabled));
        }

        public void StartGame()
        {
            Show(gameUIState);
            gameUIState.StartGame(gameObject);
        }

        public void PauseGame()
        {
            Show(pauseUIState);
            pauseUIState.PauseGame(gameObject);
        }

        public void ReturnToGame()
        {
            Show(gameUIState);
            gameUIState.ReturnToGame(gameObject);
        }

        public void Continue()
        {
            Show(gameUIState);
            gameUIState.Continue(gameObject);
        }

        public void StartNewLevel(Vector3 position)
        {
            Show(gameUIState);
            gameUIState.StartNewLevel(gameObject, position);
        }

        public void ExitToTitleScreen()
        {
            Show(mainMenuUIState);
            mainMenuUIState.ExitToTitleScreen(gameObject);
        }

        public void GameOver()
        {
            Show(gameOverUIState);
        }

        public void TimeUp()
        {
            Show(timeUpUIState);
        }

        public void ReturnToTitleScreen()
        {
            Show(mainMenuUIState);
        }

        public void Credits()
        {
            Show(creditsUIState);
        }

        public void PlaySelectedSFX()
        {
            RuntimeManager.PlayOneShot(selectedSFX, transform.position);
        }

        public void PlayPositiveSFX()
        {
            RuntimeManager.PlayOneShot(positiveSFX, transform.position);
        }

        public void PlayNegativeSFX()
        {
            RuntimeManager.PlayOneShot(negativeSFX, transform.position);
        }
    }
}
