/*
 * Event-system handler for UI flow: start, pause, return to game or title, start a level at a
 * position, game over, time up, continue, and selected, positive and negative sound effects.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityFramework.EventSystems;

namespace UnityFramework.UI
{
    public interface IUIController : IEventSystemHandler
    {
        void StartGame();

        void ExitToTitleScreen();

        void ReturnToTitleScreen();

        void ReturnToGame();

        void PauseGame();

        void StartNewLevel(Vector3 position);

        void GameOver();

        void TimeUp();

        void Continue();

        void PlaySelectedSFX();

        void PlayPositiveSFX();

        void PlayNegativeSFX();
    }
}
