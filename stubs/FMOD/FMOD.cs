// Stand-in for FMOD Studio's engine integration: not the real FMOD. Its speaker is the console:
// one-shots print their event path and position; instances keep their volume and state.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FMODUnity
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class EventRefAttribute : Attribute { }

    public class StudioListener : MonoBehaviour { }

    public static class RuntimeManager
    {
        /// <summary>Instances created and not yet released.</summary>
        public static readonly List<FMOD.Studio.EventInstance> liveInstances = new List<FMOD.Studio.EventInstance>();
        public static System.IO.TextWriter speaker = Console.Out;

        public static void PlayOneShot(string eventPath, Vector3 position = default)
        {
            if (!string.IsNullOrEmpty(eventPath)) speaker.WriteLine($"sound {eventPath} at {position}");
        }

        public static FMOD.Studio.EventInstance CreateInstance(string eventPath)
        {
            var instance = new FMOD.Studio.EventInstance(eventPath);
            liveInstances.Add(instance);
            return instance;
        }
    }
}

namespace FMOD.Studio
{
    public enum STOP_MODE { ALLOWFADEOUT, IMMEDIATE }

    public class EventInstance
    {
        public string path { get; }
        public float volume { get; private set; } = 1f;
        public bool isPlaying { get; private set; }
        public bool isReleased { get; private set; }

        internal EventInstance(string path) { this.path = path; }

        public void setVolume(float volume) => this.volume = volume;
        public void getVolume(out float volume, out float finalVolume) { volume = this.volume; finalVolume = isPlaying ? this.volume : 0f; }
        public void start() => isPlaying = true;
        /// <summary>
        /// The mode is ignored, so both modes stop at once, whereas FMOD's ALLOWFADEOUT lets the
        /// event play its fade-out before it stops.
        /// </summary>
        public void stop(STOP_MODE mode) => isPlaying = false;
        public void release() { isReleased = true; FMODUnity.RuntimeManager.liveInstances.Remove(this); }
        public override string ToString() => $"{path} volume {volume:F2}{(isPlaying ? " playing" : " stopped")}";
    }
}
