/*
 * Drives the in-game UI panel: each frame it watches the Start button to pause, and its entry
 * points start, advance, resume or continue a session by broadcasting calls with ExecuteEvents.
 * Audio calls go down from the hierarchy root. Terrain, lighting, camera and actor resets go
 * across from the given object's parent. The minimap camera is found by an upward search. Each
 * call therefore reaches only components placed in those parts of the hierarchy.
 */
using FMOD.Studio;
using FMODUnity;
using UnityEngine;
using UnityFramework.Audio;
using UnityFramework.GameObj.Actors;
using UnityFramework.GameObj.Coroutines;
using UnityFramework.Rendering;
using UnityFramework.Terrain;
using UnityFramework.EventSystems;

/**
 * A UIState that can only be active when a game session is active.
 */
namespace UnityFramework.UI.UIStates
{
    public class GameUIState : UIState
    {
        /// <summary>
        /// FMOD event path picked in the editor and passed to the audio listeners when a game
        /// starts.
        /// </summary>
        [EventRef]
        public string ambienceSFX;


        public override void UIUpdate(GameObject gameObject)
        {
            // Selection is cleared before pausing; both callbacks go only to components on the
            // given object itself, not its children or parents.
            if (UnityEngine.Input.GetButtonDown(Input.Axis.Start))
            {
                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
                ExecuteEvents.Execute<IUIController>(gameObject, null, (clickListener, data) => clickListener.PlayPositiveSFX());
                ExecuteEvents.Execute<IUIController>(gameObject, null, (uiController, hit) => uiController.PauseGame());
            }
        }


        public void StartGame(GameObject gameObject)
        {
            // Time scale goes back to 1 because pausing and the title screen set it to 0.
            Time.timeScale = 1f;

            //audio
            ExecuteEvents.ExecuteDown<IAudioListener>(gameObject.transform.root.gameObject, null, (audioListener, hit) => audioListener.FadeInAmbience(ambienceSFX));

            //terrain
            ExecuteEvents.ExecuteAcrossAndDown<IMapGenerator>(gameObject, null, (mapGenerator, data) => mapGenerator.CreateMap());

            //lighting
            ExecuteEvents.ExecuteAcrossAndDown<Lights.IDirectionalLight>(gameObject, null, (directionalLight, data) => directionalLight.SetGameLighting());

            //central camera
            ExecuteEvents.ExecuteAcrossAndDown<ICamera>(gameObject, null, (camera, data) => camera.Reset());

            //actors
            ExecuteEvents.ExecuteAcrossAndDown<IStopwatch>(gameObject, null, (stopwatch, data) => stopwatch.Reset());
            // After the actor resets, the upward search enables only the first IMiniMapCamera
            // found among the object, its siblings, its ancestors and their siblings.
            ExecuteEvents.ExecuteAcrossAndDown<IInventory>(gameObject, null, (inventory, data) => inventory.Reset());

            //minimap camera
            ExecuteEvents.ExecuteUp<IMiniMapCamera>(gameObject, null, (miniMapCamera, data) => miniMapCamera.Enable(true));
        }

        
        /// <summary>
        /// For a later level: music fades out and the map is rebuilt from the given position, with
        /// no camera, lighting or actor resets.
        /// </summary>
        public void StartNewLevel(GameObject gameObject, Vector3 position)
        {
            Time.timeScale = 1f;

            //audio
            ExecuteEvents.ExecuteDown<IAudioListener>(transform.root.gameObject, null, (audioListener, hit) => audioListener.FadeOutMusic());

            //terrain
            ExecuteEvents.ExecuteAcrossAndDown<IMapGenerator>(gameObject, null, (mapGenerator, data) => mapGenerator.CreateMap(position));

            //minimap camera
            ExecuteEvents.ExecuteUp<IMiniMapCamera>(gameObject, null, (miniMapCamera, data) => miniMapCamera.Enable(true));
        }


        public void ReturnToGame(GameObject gameObject)
        {
            // Resuming from pause restores only time and the minimap; the map and actors stay as
            // they were.
            Time.timeScale = 1;

            //minimap camera
            ExecuteEvents.ExecuteUp<IMiniMapCamera>(gameObject, null, (miniMapCamera, data) => miniMapCamera.Enable(true));
        }


        public void Continue(GameObject gameObject)
        {
            // Unlike StartGame, the existing map is kept and only the players are respawned after
            // the camera reset.
            Time.timeScale = 1f;

            //central camera
            ExecuteEvents.ExecuteAcrossAndDown<ICamera>(gameObject, null, (camera, data) => camera.Reset());

            //terrain
            ExecuteEvents.ExecuteAcrossAndDown<IMapGenerator>(gameObject, null, (mapGenerator, data) => mapGenerator.RespawnPlayers());

            //minimap camera
            ExecuteEvents.ExecuteUp<IMiniMapCamera>(gameObject, null, (miniMapCamera, data) => miniMapCamera.Enable(true));
        }
    }
}
