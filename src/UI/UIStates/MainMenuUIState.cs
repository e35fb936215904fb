/*
 * Tears a session down on the way back to the title screen: it stops time, fades out ambience and
 * music, destroys the map, resets the camera, hides the minimap and switches to menu lighting.
 */
using UnityEngine;
using UnityFramework.Audio;
using UnityFramework.Rendering;
using UnityFramework.Terrain;
using UnityFramework.EventSystems;

/**
 * A UIState that will destroy the game and bring it back to the main menu.
 */
namespace UnityFramework.UI.UIStates
{
    public class MainMenuUIState : UIState
    {
        public override void UIUpdate(GameObject gameObject)
        {
        }

        public void ExitToTitleScreen(GameObject gameObject)
        {
            // A time scale of 0 halts everything driven by scaled time; GameUIState sets it back
            // to 1 when a game starts.
            Time.timeScale = 0f;

            //audio
            ExecuteEvents.ExecuteDown<IAudioListener>(transform.root.gameObject, null, (audioListener, hit) => audioListener.FadeOutAmbience());
            // Both fades are broadcast from this object's hierarchy root through every descendant,
            // so each audio listener under that root receives them.
            ExecuteEvents.ExecuteDown<IAudioListener>(transform.root.gameObject, null, (audioListener, hit) => audioListener.FadeOutMusic());
            
            //terrain
            ExecuteEvents.ExecuteAcrossAndDown<IMapGenerator>(gameObject, null, (mapGenerator, data) => mapGenerator.DestroyMap());

            //central camera
            ExecuteEvents.ExecuteAcrossAndDown<ICamera>(gameObject, null, (camera, data) => camera.Reset());

            //minimap camera
            ExecuteEvents.ExecuteUp<IMiniMapCamera>(gameObject, null, (miniMapCamera, data) => miniMapCamera.Enable(false));

            //lighting
            ExecuteEvents.ExecuteAcrossAndDown<Lights.IDirectionalLight>(gameObject, null, (directionalLight, data) => directionalLight.SetMenuLighting());
        }
    }
}
