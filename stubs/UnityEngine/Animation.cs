// Stand-in for the game engine's Animator: not the real engine. The clips are art and missing,
// so a scene gives plain clips: a trigger (or a parameter), a length, events and state behaviours.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public int intParameter;
        /// <summary>Whether the event passes intParameter to its method.</summary>
        public bool hasParameter;
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        /// <summary>Whether another trigger's clip may cut this one short; a death clip has no way out.</summary>
        public bool interruptible = true;
        /// <summary>Whether the clip is named by a float or bool parameter and plays round and round while it is above 0 or true.</summary>
        public bool loop;
        public List<AnimationEvent> events = new List<AnimationEvent>();
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
    }

    public struct AnimatorStateInfo { }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        /// <summary>The clips, named by the trigger that plays them, or a loop's parameter.</summary>
        public List<AnimationClip> clips = new List<AnimationClip>();
        [System.NonSerialized] readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        [System.NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [System.NonSerialized] readonly HashSet<string> triggers = new HashSet<string>();
        [System.NonSerialized] AnimationClip playing;
        [System.NonSerialized] float clipTime;
        [System.NonSerialized] int nextEvent;
        [System.NonSerialized] AnimationClip looping;

        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
        public void SetFloat(string name, float value) => floats[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetTrigger(string name) => triggers.Contains(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
        public string playingClip => playing?.name;

        /// <summary>A trigger that names a clip plays it at once, unless the playing clip cannot be cut short; any other stays set until reset.</summary>
        public void SetTrigger(string name)
        {
            AnimationClip clip = clips.FirstOrDefault(c => c.name == name);
            if (clip == null || playing != null && !playing.interruptible) { triggers.Add(name); return; }
            triggers.Remove(name);
            Exit();
            playing = clip;
            looping = null;
            clipTime = 0f;
            nextEvent = 0;
            foreach (StateMachineBehaviour b in clip.behaviours) b.OnStateEnter(this, new AnimatorStateInfo(), 0);
        }

        void Exit()
        {
            AnimationClip clip = playing;
            playing = null;
            if (clip != null) foreach (StateMachineBehaviour b in clip.behaviours) b.OnStateExit(this, new AnimatorStateInfo(), 0);
        }

        /// <summary>Sends the events that are due, then ends the clip at its length; with no triggered clip, the first loop clip whose parameter holds plays.</summary>
        internal void Step(float deltaTime)
        {
            if (!enabled) return;
            if (playing == null) { Loop(deltaTime); return; }
            AnimationClip clip = playing;
            clipTime += deltaTime;
            SendDue(clip);
            if (playing != clip) return;
            foreach (StateMachineBehaviour b in clip.behaviours) b.OnStateUpdate(this, new AnimatorStateInfo(), 0);
            if (clipTime >= clip.length) Exit();
        }

        void Loop(float deltaTime)
        {
            AnimationClip clip = clips.FirstOrDefault(c => c.loop && (GetFloat(c.name) > 0 || GetBool(c.name)));
            if (clip != looping) { looping = clip; clipTime = 0f; nextEvent = 0; }
            if (clip == null) return;
            clipTime += deltaTime;
            SendDue(clip);
            if (looping == clip && clipTime >= clip.length) { clipTime -= clip.length; nextEvent = 0; }
        }

        /// <summary>Sends the clip's events that are due by SendMessage, while the clip still plays.</summary>
        void SendDue(AnimationClip clip)
        {
            var due = clip.events.OrderBy(e => e.time).ToList();
            while ((playing ?? looping) == clip && nextEvent < due.Count && due[nextEvent].time <= clipTime)
            {
                AnimationEvent e = due[nextEvent++];
                gameObject.SendMessage(e.functionName, e.hasParameter ? e.intParameter : null);
            }
        }
    }
}
