/*
 * Event-system handler for audio: follow a target object, and fade music or ambience events in and
 * out by event name.
 */
using FMOD.Studio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityFramework.EventSystems;

namespace UnityFramework.Audio
{
    public interface IAudioListener : IEventSystemHandler
    {
        void SetTarget(GameObject target);

        void FadeInMusic(string eventName);

        void FadeOutMusic();

        void FadeInAmbience(string eventName);

        void FadeOutAmbience();
    }
}
