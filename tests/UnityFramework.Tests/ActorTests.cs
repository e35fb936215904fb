/*
 * Exercises actor behaviour on running scenes: player and enemy health under damage, the
 * directional light's two presets, the camera-relative and agent move states, and the hand-overs
 * between camera states. Each test builds its scene with the shared helpers, advances it with Run
 * and then asserts on component fields, animator clips, logged sounds or private state read with
 * Private.
 */
using UnityEngine;
using UnityFramework.GameObj.Actors;
using UnityFramework.GameObj.Actors.MoveStates;
using UnityFramework.Lights;
using UnityFramework.Misc;
using UnityFramework.Rendering.CameraStates;
using Xunit;

namespace UnityFramework.Tests
{
    public class HealthTests : GameTest
    {
        [Fact]
        public void AHitTakesOnePointAndInvincibilityBlocksTheNextForHalfASecond()
        {
            StartGame();
            Health health = PlayerHealth;

            // The assertions expect one point lost over both calls: the 3-point hit costs only
            // one, and the 1-point hit right after it lands during invincibility.
            health.ApplyDamage(3);
            health.ApplyDamage(1);
            Assert.Equal(1, health.currentHealth);
            Assert.Equal("1", Text("Health"));
            Assert.Equal(new Color(1, 0, 0), player.transform.Find("Body").GetComponent<MeshFilter>().mesh.colors[0]);
        }

        [Fact]
        public void AnEnemyReactsToDamageOneAndTwoAndDiesInSmokeAtZero()
        {
            StartGame();
            GameObject enemy = SpawnEnemy(new Vector3(0, 0, 8));
            Run(0.1f);
            var health = enemy.GetComponentInChildren<AgentHealth>();
            var animator = enemy.GetComponent<Animator>();
            // With health 4, the hits of 1 and 2 leave 3 and then 1, each playing Impact, and the
            // final 2 takes it to or below zero.
            health.currentHealth = health.maxHealth = 4;

            health.ApplyDamage(1);
            Assert.Equal("Impact", animator.playingClip);
            Run(0.4f);
            health.ApplyDamage(2);
            Assert.Equal("Impact", animator.playingClip);
            Assert.True(health.isAlive);

            health.ApplyDamage(2);
            Assert.False(health.isAlive);
            Assert.Equal("FinalImpact", animator.playingClip);
            // A snapshot of the sound log shows that damage after death plays no further sound.
            string heard = sounds.ToString();
            health.ApplyDamage(1);
            Assert.Equal(heard, sounds.ToString());

            Run(1.3f);
            // Compared with == rather than Assert.Null, so that the destroyed enemy, whose
            // reference still exists, counts as null.
            Assert.True(enemy == null);
            Assert.Contains("event:/Actors/SmokeCloud", sounds.ToString());
            Run(1f);
            Assert.NotNull(GameObject.Find("SmokeCloud(Clone)"));
        }
    }

    public class DirectionalLightTests : EngineTest
    {
        [Fact]
        public void MenuAndGameLightingSetPitchAndYaw()
        {
            var light = Add<DirectionalLight>(Make("Light"));

            light.SetMenuLighting();
            Assert.Equal(new Vector3(65, 320, 0), Round(light.transform.eulerAngles));
            light.SetGameLighting();
            Assert.Equal(new Vector3(58, 331, 0), Round(light.transform.eulerAngles));
        }

        /// <summary>
        /// Rounds each Euler angle and wraps it into 0 to 360, so that 359.6 becomes 360 and then 0
        /// and matches an expected 0.
        /// </summary>
        static Vector3 Round(Vector3 v) => new Vector3(Mathf.Repeat(System.MathF.Round(v.x), 360), Mathf.Repeat(System.MathF.Round(v.y), 360), Mathf.Repeat(System.MathF.Round(v.z), 360));
    }

    public class MoveStateTests : EngineTest
    {
        readonly Move move;

        public MoveStateTests()
        {
            // Yaw 90 turns the camera's view onto +x, so forward input should move the actor along
            // x.
            MainCamera(new Vector3(0, 10, 0), new Vector3(30, 90, 0));
            move = Add<Move>(Make("Actor"));
            Run(Step);
        }

        [Fact]
        public void DefaultMoveStateMovesRelativeToTheMainCamera()
        {
            move.Locomotion(0, 1, 1);

            Assert.True(new Vector3(move.speed * Step, 0, 0) == move.transform.position);
            Assert.True(move.transform.forward.x > 0);

            // Under the agent state the same input leaves the NavMeshAgent's speed at 0.
            move.SwitchState(new AgentDefaultMoveState());
            move.Locomotion(0, 1, 1);
            Assert.Equal(0, move.navMeshAgent.speed);
        }

        [Fact]
        public void StrafeLocksOnOnceThereIsATargetAndFallsBackWhenItIsGone()
        {
            // The state changes on the next Locomotion call: plain strafing without a target,
            // lock-on strafing once SetTarget gives one, and back again when it is cleared.
            move.SwitchState(new StrafeMoveState());
            move.Locomotion(0, 1, 1);
            Assert.IsType<StrafeMoveState>(move.moveState);

            move.SetTarget(Make("Target"));
            move.Locomotion(0, 1, 1);
            Assert.IsType<LockOnStrafeMoveState>(move.moveState);

            move.SetTarget(null);
            move.Locomotion(0, 1, 1);
            Assert.IsType<StrafeMoveState>(move.moveState);
        }
    }

    public class CameraStateTests : EngineTest
    {
        readonly Rendering.Camera camera;
        readonly GameObject target, enemy;

        public CameraStateTests()
        {
            target = Make("Target");
            enemy = Make("Enemy");
            camera = Add<Rendering.Camera>(MainCamera(Vector3.zero, Vector3.zero));
            // The target stands 5 units from the camera's start, at (3, 0, 4), with the enemy 6
            // units beyond it along z.
            target.transform.position = new Vector3(3, 0, 4);
            enemy.transform.position = new Vector3(3, 0, 10);
            camera.SetTarget(target);
            Run(Step);
        }

        [Fact]
        public void TheDefaultStateFollowsAtHalfTheDistancesHeight()
        {
            Run(1f);

            Assert.Equal(20f, camera.transform.position.y, 3);
            Vector3 look = camera.transform.forward;
            // Projects the point one unit above the target onto the camera's view ray; a gap under
            // 0.2 means the camera looks at that point.
            Assert.True(Vector3.Distance(Vector3.Dot(target.transform.position + Vector3.up - camera.transform.position, look) * look + camera.transform.position, target.transform.position + Vector3.up) < 0.2f);
        }

        [Fact]
        public void TheLockOnStatesHandOverAsTheTargetComesAndGoes()
        {
            camera.SwitchState(new LockOnCameraState(true));
            Run(Step * 2);
            Assert.IsType<LockOnNoTargetCameraState>(Private<ICameraState>(camera, "cameraState"));

            camera.SetPlayerTarget(enemy);
            Run(Step * 2);
            Assert.IsType<LockOnCameraState>(Private<ICameraState>(camera, "cameraState"));

            camera.SetHorizontalAngle(1);
            Run(Step * 2);
            Assert.IsType<LockOnFreeCameraState>(Private<ICameraState>(camera, "cameraState"));

            camera.SetPlayerTarget(null);
            Run(Step);
            // Clearing the target gives the no-target state first and, one step later, the default
            // state.
            Assert.IsType<LockOnNoTargetCameraState>(Private<ICameraState>(camera, "cameraState"));
            Run(Step);
            Assert.IsType<DefaultCameraState>(Private<ICameraState>(camera, "cameraState"));
        }
    }
}
