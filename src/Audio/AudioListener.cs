using FMODUnity;
using FMOD.Studio;
using System.Collections;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;

namespace UnityFramework.Audio
{
    /// <summary>
    /// The listener follows a target and owns one music and one ambience instance; starting a new
    /// one of either kind stops and releases the old one first.
    /// </summary>
    [RequireComponent(typeof(StudioListener))]
    public class AudioListener : MonoBehaviour, IAudioListener
    {
        StudioListener studioListener;
        GameObject target;
        EventInstance music;
        EventInstance ambience;
        Coroutine ambienceCoroutine;
        Coroutine musicCoroutine;

        #region Unity Methods

        public void Start()
        {
            studioListener = GetComponent<StudioListener>();
        }

        /// <summary>
        /// Runs every frame, so setting or clearing the target takes effect on the next frame; with
        /// no target the listener falls back to the world origin.
        /// </summary>
        public void Update()
        {
            if (target != null)
                transform.position = target.transform.position + (Vector3.up * 3f);
            else
                transform.position = Vector3.zero;

            // Always copies the main camera's rotation, so it needs a camera tagged MainCamera in
            // the scene.
            transform.rotation = Camera.main.transform.rotation;
        }

        #endregion

        #region Event Methods

        public void SetTarget(GameObject target)
        {
            this.target = target;
        }

        /// <summary>
        /// Calling this again restarts the music from silence; the previous instance is cut off at
        /// once rather than faded.
        /// </summary>
        public void FadeInMusic(string eventName)
        {
            // Stop existing coroutine if one is running, to prevent overlapping sounds.
            if (musicCoroutine != null)
            {
                StopCoroutine(musicCoroutine);
            }

            // Strop and release the music event instance.
            if (music != null)
            {
                music.stop(STOP_MODE.IMMEDIATE);
                music.release();
            }

            // Create new music event instance and set volume to zero since we'll start a coroutine to increase the volume over time.
            music = RuntimeManager.CreateInstance(eventName);
            // Volume is set before start so the first audible frame is already silent.
            music.setVolume(0);
            music.start();

            // Start volume coroutine.
            musicCoroutine = StartCoroutine(FadeInVolume(music, 2f));
        }

        /// <summary>
        /// The fade-out coroutine is not stored, so a later FadeInMusic does not stop it; it keeps
        /// running on the old instance until that instance reaches zero.
        /// </summary>
        public void FadeOutMusic()
        {
            // Stop existing coroutine if one is running, to prevent overlapping sounds.
            if (musicCoroutine != null)
                StopCoroutine(musicCoroutine);

            // Start volume coroutine to fade out sound. Coroutine will stop the sound after volume reaches zero.
            if (music != null)
                StartCoroutine(FadeOutVolume(music, .5f));
        }

        /// <summary>
        /// Same order as FadeInMusic: stop the fade, stop and release the old instance, then start
        /// the new one silent.
        /// </summary>
        public void FadeInAmbience(string eventName)
        {
            // Stop existing coroutine if one is running, to prevent overlapping sounds.
            if (ambienceCoroutine != null)
            {
                StopCoroutine(ambienceCoroutine);
            }

            // Stop and release the ambience event instance.
            if (ambience != null)
            {
                ambience.stop(STOP_MODE.IMMEDIATE);
                ambience.release();
            }

            // Create new ambience event instance and set volume to zero since we'll start a coroutine to increase the volume over time.
            ambience = RuntimeManager.CreateInstance(eventName);
            ambience.setVolume(0);
            ambience.start();

            // Start volume coroutine.
            ambienceCoroutine = StartCoroutine(FadeInVolume(ambience, .05f));
        }


        public void FadeOutAmbience()
        {
            // Stop existing coroutine if one is running, to prevent overlapping sounds.
            if (ambienceCoroutine != null)
                StopCoroutine(ambienceCoroutine);

            // Start volume coroutine to fade out sound. Coroutine will stop the sound after volume reaches zero.
            if (ambience != null)
                StartCoroutine(FadeOutVolume(ambience, .5f));
        }

        #endregion

        #region Coroutines

        /// <summary>
        /// Speed is volume units per second in real time, so the fade also runs while the game is
        /// paused by time scale; a speed of zero or less would never end the loop.
        /// </summary>
        public IEnumerator FadeInVolume(EventInstance eventInstance, float speed)
        {
            eventInstance.getVolume(out float volume, out float finalValue);

            while (volume < 1f)
            {
                // Clamping guarantees the loop ends exactly at 1 instead of overshooting. Example:
                // at 60 frames per second and speed 2, each frame adds about 0.033, so the fade
                // takes about half a second.
                volume = Mathf.Clamp(volume + (speed * Time.unscaledDeltaTime), 0f, 1f);
                eventInstance.setVolume(volume);
                yield return null;
            }
        }

        /// <summary>
        /// Fades from the current volume, so a partly faded-in sound fades out from where it is,
        /// not from 1.
        /// </summary>
        public IEnumerator FadeOutVolume(EventInstance eventInstance, float speed)
        {
            eventInstance.getVolume(out float volume, out float finalValue);

            while (volume > 0f)
            {
                volume = Mathf.Clamp(volume - (speed * Time.unscaledDeltaTime), 0f, 1f);
                eventInstance.setVolume(volume);
                yield return null;
            }

            // The instance is stopped but not released; it is released only when a later fade-in
            // for the same slot replaces it.
            eventInstance.stop(STOP_MODE.ALLOWFADEOUT);
        }

        #endregion
    }
}
