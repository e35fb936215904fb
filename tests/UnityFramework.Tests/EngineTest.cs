/*
 * Gives each game test a fresh engine state and helpers to drive it. The constructor clears the
 * host and the live sound instances, routes sound output into a writer and fixes the random seed.
 * Tests then build objects, hold buttons and step frames of 0.02 s. Dispose restores console
 * output and fails the test if the host recorded an exception. Parallel runs are turned off for
 * the assembly because these tests share that static state.
 */
using System;
using System.IO;
using FMODUnity;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UnityFramework.Tests
{
    /// <summary>
    /// Each test starts from an empty scene, runs frames of a fixed step, hears the sounds played,
    /// and fails if a message threw.
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        protected const float Step = 0.02f;
        /// <summary>
        /// Collects the sound events the runtime writes while a test runs, so tests can search the
        /// text for event paths.
        /// </summary>
        protected readonly StringWriter sounds = new StringWriter();

        protected EngineTest()
        {
            Host.Clear();
            RuntimeManager.liveInstances.Clear();
            RuntimeManager.speaker = sounds;
            // A fixed seed makes random-driven behaviour repeat the same way from run to run.
            UnityEngine.Random.InitState(7);
        }

        public void Dispose()
        {
            RuntimeManager.speaker = Console.Out;
            // The speaker is restored before this assert, so a failing check still leaves console
            // output in place for the next test.
            Assert.Empty(Host.exceptions);
        }

        protected static void Run(float seconds)
        {
            // Rounding rather than truncating keeps float error from dropping a frame: 0.3 / 0.02
            // may come out just under 15 but still gives 15 frames, and 0.5 s gives 25.
            for (int i = 0, frames = (int)Math.Round(seconds / Step); i < frames; i++) Host.Frame(Step);
        }

        /// <summary>Holds a button for one frame.</summary>
        protected static void Press(string button)
        {
            Host.Hold(button, 1);
            Host.Frame(Step);
            Host.Hold(button, 0);
        }

        protected static GameObject Make(string name, GameObject parent = null, int layer = 0)
        {
            var go = new GameObject(name) { layer = layer };
            if (parent != null) go.transform.SetParent(parent.transform, false);
            return go;
        }

        protected static T Add<T>(GameObject go, Action<T> setup = null) where T : Component
        {
            T component = go.AddComponent<T>();
            setup?.Invoke(component);
            return component;
        }

        protected static UnityEngine.Mesh Box(GameObject go, float size = 1f)
        {
            var mesh = new UnityEngine.Mesh();
            var vertices = new Vector3[8];
            // Bits 0, 1 and 2 of i pick x, y and z, so i = 5 (binary 101) gives (0.5, -0.5, 0.5) *
            // size, and the eight values are the corners of a cube centred on the origin.
            for (int i = 0; i < 8; i++) vertices[i] = new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f) * size;
            mesh.vertices = vertices;
            (go.GetComponent<MeshFilter>() ?? go.AddComponent<MeshFilter>()).sharedMesh = mesh;
            return mesh;
        }

        protected static GameObject MainCamera(Vector3 position, Vector3 euler)
        {
            GameObject camera = Make("Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<UnityEngine.Camera>();
            camera.transform.position = position;
            camera.transform.eulerAngles = euler;
            return camera;
        }

        /// <summary>
        /// Looks only among the runtime type's non-public instance fields, and the cast throws if
        /// the field's value is not a T.
        /// </summary>
        protected static T Private<T>(object target, string field) =>
            (T)target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);
    }

    public interface IProbe : IEventSystemHandler
    {
        void Hit();
    }

    /// <summary>Counts the messages it is sent.</summary>
    public class Probe : MonoBehaviour, IProbe
    {
        public int hits;
        public void Hit() => hits++;
    }
}
