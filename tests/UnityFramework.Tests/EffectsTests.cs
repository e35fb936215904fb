/*
 * Builds small scenes by hand around single effect, rendering and tool components and checks them
 * over a few simulated frames: music fades and listener placement, lights, the billboard, the
 * weapon trail, debug keys, the showcase screenshot, mesh combining and culling outside the camera
 * view.
 */
using System.IO;
using System.Linq;
using FMODUnity;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityFramework.Effects;
using UnityFramework.GameObj.Coroutines;
using UnityFramework.Lights;
using UnityFramework.Rendering;
using Xunit;

namespace UnityFramework.Tests
{
    public class EffectsTests : EngineTest
    {
        [Fact]
        public void TheAudioListenerFadesItsSoundsAndFollowsItsTarget()
        {
            GameObject camera = MainCamera(Vector3.zero, new Vector3(20, 45, 0));
            var listener = Add<Audio.AudioListener>(Make("Audio"));
            GameObject target = Make("Player");
            target.transform.position = new Vector3(1, 0, 2);
            listener.SetTarget(target);

            listener.FadeInMusic("event:/Music/Battle");
            // FadeInMusic starts one live instance, near silent at first and at full volume after
            // 0.6 s.
            var music = RuntimeManager.liveInstances.Single();
            Assert.InRange(music.volume, 0, 0.05f);
            Run(0.6f);
            Assert.Equal(1, music.volume);
            // The listener sits 3 units above its target and faces the camera's way: rotated into
            // camera space, its forward is plain forward.
            Assert.True(listener.transform.position == new Vector3(1, 3, 2));
            Assert.True(Quaternion.Inverse(camera.transform.rotation) * listener.transform.forward == Vector3.forward);

            listener.FadeOutMusic();
            Run(1f);
            // The fade-out still plays at 1 s with reduced volume and has stopped by 2.1 s.
            Assert.True(music.isPlaying && music.volume < 1);
            Run(1.1f);
            Assert.False(music.isPlaying);

            listener.FadeInMusic("event:/Music/Battle");
            Assert.True(music.isReleased);
        }

        [Fact]
        public void FadeLightFadesOutThenGoesAndGrowLightGrowsItsRange()
        {
            var fade = Add<FadeLight>(Make("Fade")).GetComponent<Light>();
            var grow = Add<GrowLight>(Make("Grow")).GetComponent<Light>();
            Run(0.2f);
            // The fading light loses intensity and is destroyed by 0.7 s; the growing light's
            // range nears 3 by 1.7 s.
            Assert.InRange(fade.intensity, 0.55f, 0.7f);
            Assert.InRange(grow.range, 0.3f, 0.45f);

            Run(0.5f);
            Assert.True(fade.gameObject == null);
            Run(1f);
            Assert.InRange(grow.range, 2.9f, 3f);
        }

        [Fact]
        public void TheBillboardTurnsWithTheCameraAndKeepsItsOffset()
        {
            GameObject camera = MainCamera(new Vector3(0, 5, -5), new Vector3(45, 30, 0));
            var billboard = Add<Billboard>(Make("Billboard"), b => b.zOffset = 2);
            billboard.transform.position = new Vector3(1, 1, 1);
            Run(Step * 2);

            // Its forward follows the camera's up, and after two steps it sits 2 units along the
            // camera's forward, so the offset is not added every frame.
            Assert.True(billboard.transform.forward == camera.transform.up);
            Assert.True(billboard.transform.position == new Vector3(1, 1, 1) + camera.transform.forward * 2);
        }

        [Fact]
        public void TheWeaponTrailShowsOnlyBetweenItsEvents()
        {
            GameObject actor = Make("Actor");
            // The trail is on a child of an actor carrying AnimationEvents; messages sent to the
            // actor switch it on and off, and it starts off.
            actor.AddComponent<UnityFramework.Misc.AnimationEvents>();
            var trail = Add<WeaponTrail>(Make("Weapon", actor)).GetComponent<TrailRenderer>();
            Run(Step);
            Assert.False(trail.enabled);

            actor.SendMessage("EnableWeaponTrail");
            Assert.True(trail.enabled);
            actor.SendMessage("DisableWeaponTrail");
            Assert.False(trail.enabled);
        }

        [Fact]
        public void F1ShowsTheFrameRateAndF2CapsIt()
        {
            var text = Add<Debug.DebugControls>(Make("Debug")).GetComponent<Text>();
            Run(3f);
            Assert.False(text.enabled);
            // The second tab-separated field of the hidden text is the frame rate, expected at 49
            // or 50.
            Assert.InRange(int.Parse(text.text.Split('\t')[1]), 49, 50);

            Press("key F1");
            Press("key F2");
            Assert.True(text.enabled);
            Assert.Equal(60, Application.targetFrameRate);
            Press("key F2");
            Assert.Equal(-1, Application.targetFrameRate);
        }

        [Fact]
        public void TheShowcaseTurnsItsObjectAndF12WritesAScreenshot()
        {
            Game.Scenes.BuildShowcase();
            Transform item = GameObject.Find("Showcase/Object").transform;
            Run(1f);
            Assert.Equal(310, item.eulerAngles.y, 1);
            Assert.True(GameObject.Find("Showcase/Camera").transform.position == new Vector3(0, 3.75f, -5));

            Directory.CreateDirectory(Path.Combine(Application.dataPath, "Screenshots"));
            string file = Path.Combine(Application.dataPath, "Screenshots", "SwordsAndShadows.png");
            // Deleting first, which does nothing when no file exists, makes sure the read finds
            // the file F12 writes rather than an older one.
            File.Delete(file);
            Press("key F12");
            byte[] png = File.ReadAllBytes(file);
            // In the PNG format, bytes 16 to 23 are the header's width and height, each a
            // big-endian 32-bit integer, so this fixes the screenshot's size.
            Assert.Equal(new byte[] { 0, 0, 7, 128, 0, 0, 4, 56 }, png.Skip(16).Take(8));
        }

        [Fact]
        public void CombineMeshesGroupsChildrenUnderTheVertexLimit()
        {
            GameObject parent = Make("Level");
            for (int i = 0; i < 3; i++)
            {
                GameObject child = Make("Piece" + i, parent);
                child.transform.position = new Vector3(i * 10, 0, 0);
                child.AddComponent<MeshFilter>().sharedMesh = new UnityEngine.Mesh { vertices = Enumerable.Repeat(Vector3.one, 12000).ToArray() };
            }

            var meshes = UnityFramework.Mesh.Tools.CombineMeshesFromChildren(parent, 5);
            Run(Step);
            // The first two pieces combine into 24000 vertices, and the third, which would make
            // 36000, starts a second mesh; the pieces are replaced by SubMesh0 and SubMesh1
            // children.
            Assert.Equal(new[] { 24000, 12000 }, meshes.Select(m => m.vertexCount));
            Assert.Equal(new[] { "SubMesh0", "SubMesh1" }, parent.transform.Cast<Transform>().Select(t => t.name));
            // Vertices are offset by their piece's position: the third piece's (1, 1, 1) at x 20
            // becomes (21, 1, 1).
            Assert.True(meshes[1].vertices[0] == new Vector3(21, 1, 1));
            Assert.Equal(meshes[1], parent.transform.GetChild(1).GetComponent<MeshCollider>().sharedMesh);

            Color[] colours = UnityFramework.Mesh.Tools.SetVertexColours(meshes[1], Color.white);
            Assert.Equal(12000, colours.Length);
            Assert.All(colours, c => Assert.Equal(Color.white, c));
        }
    }

    public class CullingTests : EngineTest
    {
        readonly GameObject agent;
        readonly CharacterController controller;

        public CullingTests()
        {
            MainCamera(new Vector3(0, 5, -10), new Vector3(20, 0, 0));
            agent = Make("Agent");
            // The agent stays inactive while its components are added and configured, and is
            // activated once all are in place.
            agent.SetActive(false);
            controller = agent.AddComponent<CharacterController>();
            Box(agent);
        }

        [Fact]
        public void OutsideTheCamerasViewTheListedPartsTurnOff()
        {
            GameObject icon = Make("Icon", agent);
            var cull = Add<DisableIfOutsideCamFrust>(agent, d => { d.collider = controller; d.navMeshAgent = agent.AddComponent<NavMeshAgent>(); d.gameObjects.Add(icon); });
            var renderer = agent.AddComponent<MeshRenderer>();
            Add<DisableColliderIfRendererNotVisible>(agent, d => d.renderer = renderer);
            GameObject rock = Make("Rock", agent);
            Box(rock);
            var sphere = rock.AddComponent<SphereCollider>();
            Add<DisableColliderIfRendererNotVisible>(rock, d => d.renderer = rock.AddComponent<MeshRenderer>());
            agent.SetActive(true);
            Run(0.2f);
            Assert.True(controller.enabled && sphere.enabled && cull.navMeshAgent.enabled && icon.activeSelf);

            // The camera at z -10 looks along +z, so z -20 is behind it, and every listed part,
            // the rock's own collider included, must turn off.
            agent.transform.position = new Vector3(0, 0, -20);
            Run(0.2f);
            Assert.False(controller.enabled || sphere.enabled || cull.navMeshAgent.enabled || icon.activeSelf);
        }
    }
}
