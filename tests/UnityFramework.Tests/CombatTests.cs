/*
 * Plays whole combat situations on a started game: target tracking, lock-on, camera turning,
 * attacks, dodges, enemy AI, cancelled warnings, gems and mausoleum encounters. Input goes in
 * through Host.Hold and Press on named axes, time moves on with Run or a single Host.Frame, and
 * results are read from components, animator clips and triggers, the sound log, live FMOD
 * instances and private state fields.
 */
using System.Linq;
using UnityEngine;
using UnityFramework.AI;
using UnityFramework.AI.AIStates;
using UnityFramework.EventSystems;
using UnityFramework.GameObj.Actors;
using UnityFramework.GameObj.Actors.MoveStates;
using UnityFramework.GameObj.Objects;
using UnityFramework.GameObj.Terrain;
using UnityFramework.Input;
using UnityFramework.Misc;
using UnityFramework.Rendering.CameraStates;
using Xunit;

namespace UnityFramework.Tests
{
    public class CombatTests : GameTest
    {
        Animator PlayerAnimator => player.GetComponent<Animator>();

        ICameraState CameraState => Private<ICameraState>(GameObject.Find("Game/Camera").GetComponent<Rendering.Camera>(), "cameraState");

        [Fact]
        public void TargetsTrackOpponentsInTheSphereAndMeshAndShowTheClosestsIcon()
        {
            StartGame();
            var targets = player.GetComponentInChildren<Targets>();
            GameObject far = SpawnEnemy(new Vector3(0, 0, 5)), near = SpawnEnemy(new Vector3(0, 0, 3));
            Run(0.1f);

            // Both enemies are in the sphere; ordering by z makes the comparison independent of
            // list order.
            Assert.Equal(new[] { far, near }, targets.sphereTargets.OrderByDescending(t => t.transform.position.z));
            Assert.Contains(near, targets.meshTargets);
            // The nearer enemy, 3 units out against 5, becomes the target and alone shows its
            // icon.
            Assert.Equal(near, targets.target);
            Assert.True(near.transform.Find("Icon").GetComponent<MeshRenderer>().enabled);
            Assert.False(far.transform.Find("Icon").GetComponent<MeshRenderer>().enabled);

            // 30 units out along x it falls out of both sets, and the target passes to the
            // remaining enemy.
            near.transform.position = new Vector3(30, 0, 0);
            Run(0.1f);
            Assert.DoesNotContain(near, targets.sphereTargets);
            Assert.DoesNotContain(near, targets.meshTargets);
            Assert.Equal(far, targets.target);
        }

        [Fact]
        public void LockOnStrafesAndFramesTheTargetUntilReleased()
        {
            StartGame();
            GameObject enemy = SpawnEnemy(new Vector3(0, 0, 5));
            Run(0.1f);

            // Holding the lock-on axis switches movement, animator and camera together; releasing
            // it at 0 reverts all three.
            Host.Hold(Axis.LockOn, 1);
            Run(0.1f);
            Assert.IsType<LockOnStrafeMoveState>(player.GetComponent<Move>().moveState);
            Assert.True(PlayerAnimator.GetBool(AnimatorBool.IsStrafing));
            Assert.IsType<LockOnCameraState>(CameraState);
            Assert.Equal(new Color(1, 0, 0), enemy.transform.Find("Icon").GetComponent<MeshFilter>().mesh.colors[0]);

            Host.Hold(Axis.LockOn, 0);
            Run(0.1f);
            Assert.IsType<DefaultMoveState>(player.GetComponent<Move>().moveState);
            Assert.False(PlayerAnimator.GetBool(AnimatorBool.IsStrafing));
            Assert.IsType<DefaultCameraState>(CameraState);
        }

        [Fact]
        public void TheCameraTurnsByStickOrByMouseTimesSensitivity()
        {
            StartGame();
            Run(0.5f);
            Transform camera = GameObject.Find("Game/Camera").transform;
            // Holds one axis at 1 for 0.2 s, releases it and returns the signed yaw change;
            // DeltaAngle keeps a turn across north small, so 350 to 10 gives 20 rather than -340.
            float Turn(string axis)
            {
                float before = camera.eulerAngles.y;
                Host.Hold(axis, 1);
                Run(0.2f);
                Host.Hold(axis, 0);
                return Mathf.DeltaAngle(before, camera.eulerAngles.y);
            }

            Assert.True(Turn(Axis.CameraHorizontal) > 10);
            // Keeps mouse button 1 held for all the mouse turns that follow.
            Host.Hold("mouse 1", 1);
            float before = Turn(Axis.CameraHorizontalMouse);
            // Start is pressed before and after moving the pause menu's sensitivity slider to
            // twice the current setting.
            Press(Axis.Start);
            GameObject.Find("Game/UI/Pause/Sensitivity").GetComponent<UnityEngine.UI.Slider>().value = Settings.cameraSensitivity * 2;
            Press(Axis.Start);
            Assert.Equal(before * 2, Turn(Axis.CameraHorizontalMouse), 1);
        }

        [Fact]
        public void AnAttacksWeaponDamagesAnEnemyAndOpensAContainer()
        {
            StartGame("ContainerTile");
            // The enemy stands one unit in front of the player, 15.6 against 14.6, within one
            // swing's reach.
            player.transform.position = new Vector3(0, 0, 14.6f);
            GameObject enemy = SpawnEnemy(new Vector3(0, 0, 15.6f));
            Run(0.1f);

            Press(Axis.Attack);
            Run(0.5f);
            // After one attack the enemy's health reads 2, the container has burst into 4 gems,
            // and the weapon collider is off again.
            Assert.Equal(2, enemy.GetComponentInChildren<AgentHealth>().currentHealth);
            Assert.Equal(4, map.GetComponentsInChildren<Gem>().Length);
            Assert.Contains("event:/Items/ContainerOpen", sounds.ToString());
            Assert.False(player.transform.Find("Weapon").GetComponent<MeshCollider>().enabled);
        }

        [Fact]
        public void TheDodgeJumpsByTheStickWhileLockedOnAndRollsOtherwise()
        {
            StartGame();
            string Dodge(float x, float z, bool lockOn)
            {
                Host.Hold(Axis.LockOn, lockOn ? 1 : 0);
                Host.Hold("MoveHorizontal", x);
                Host.Hold("MoveVertical", z);
                Run(0.1f);
                Press(Axis.RollJump);
                string clip = PlayerAnimator.playingClip;
                Run(0.8f);
                return clip;
            }

            float start = player.transform.position.x;
            // While locked on, the stick picks the jump: right, left, forward and back give four
            // clips, no stick gives none, and without lock-on the same right stick rolls.
            Assert.Equal("JumpRight", Dodge(1, 0, true));
            Assert.True(player.transform.position.x - start > 1.5f);
            Assert.Equal("JumpLeft", Dodge(-1, 0, true));
            Assert.Equal("JumpAttack", Dodge(0, 1, true));
            Assert.Equal("Backflip", Dodge(0, -1, true));
            Assert.Null(Dodge(0, 0, true));
            Assert.Equal("Roll", Dodge(1, 0, false));
        }

        [Fact]
        public void AnEnemyWalksUpAndSwitchesToStrafingThenAttacking()
        {
            StartGame();
            GameObject enemy = SpawnEnemy(new Vector3(0, 3, 5));
            // A single frame brings the enemy spawned at height 3 down to 0.
            Host.Frame(Step);
            Assert.Equal(0, enemy.transform.position.y);
            Assert.False(enemy.GetComponent<Animator>().GetBool(AnimatorBool.IsStrafing));

            // After 1.5 s the enemy strafes; 1.5 s more brings it within 1.5 units, in the attack
            // AI state and the attack move state.
            Run(1.5f);
            Assert.True(enemy.GetComponent<Animator>().GetBool(AnimatorBool.IsStrafing));
            Run(1.5f);
            Assert.True(Vector3.Distance(enemy.transform.position, player.transform.position) < 1.5f);
            Assert.IsType<AttackAIState>(Private<IAIState>(enemy.GetComponent<AIController>(), "aiState"));
            Assert.IsType<AgentAttackMoveState>(enemy.GetComponent<AgentMove>().moveState);
        }

        [Fact]
        public void AHitCancelsAWarnedAttack()
        {
            StartGame();
            GameObject enemy = SpawnEnemy(new Vector3(0, 0, 40)), other = SpawnEnemy(new Vector3(5, 0, 40));
            Run(0.1f);
            var animator = enemy.GetComponent<AnimatorController>();

            // An undisturbed warning turns into the Attack clip within 0.6 s; the next 0.5 s
            // passes before the second warning.
            animator.TriggerWarningAttackAnimation();
            Run(0.6f);
            Assert.Equal("Attack", enemy.GetComponent<Animator>().playingClip);
            Run(0.5f);

            animator.TriggerWarningAttackAnimation();
            other.GetComponent<AnimatorController>().TriggerWarningAttackAnimation();
            // A hit on one warned enemy clears only its own WarningAttack trigger, so it plays
            // nothing while the other still attacks.
            enemy.GetComponentInChildren<AgentHealth>().ApplyDamage(1);
            Assert.False(enemy.GetComponent<Animator>().GetTrigger(AnimatorTrigger.WarningAttack));
            Assert.True(other.GetComponent<Animator>().GetTrigger(AnimatorTrigger.WarningAttack));
            Run(0.6f);
            Assert.Null(enemy.GetComponent<Animator>().playingClip);
            Assert.Equal("Attack", other.GetComponent<Animator>().playingClip);
        }

        [Fact]
        public void AStrafingChampionWarnsThenJumpAttacks()
        {
            StartGame();
            GameObject enemy = SpawnEnemy(new Vector3(0, 0, 7));
            Run(0.1f);
            var ai = enemy.GetComponent<AIController>();

            // Strafing alone for 1.5 s plays no jump attack; the same wait after
            // SetIsChampion(true), sent through ExecuteEvents.ExecuteDown to the enemy's
            // IAIController handlers, does.
            ai.SwitchState(new StrafeAIState(enemy));
            Run(1.5f);
            Assert.DoesNotContain("event:/Actors/JumpAttack", sounds.ToString());

            ExecuteEvents.ExecuteDown<IAIController>(enemy, null, (x, y) => x.SetIsChampion(true));
            Run(1.5f);
            Assert.Contains("event:/Actors/JumpAttack", sounds.ToString());
        }

        [Fact]
        public void GemsBurstFromAnExplosionAndAreCollectedIntoTheCount()
        {
            StartGame();
            // The explosion is parented to the map, where the gems are then counted.
            GameObject explosion = Object.Instantiate(mausoleumPrefab.containerExplosionPrefab, new Vector3(0, 0, 8), Quaternion.identity);
            explosion.transform.SetParent(map.transform);
            Run(1.5f);
            Gem[] gems = map.GetComponentsInChildren<Gem>();
            Assert.Equal(3, gems.Length);
            Assert.All(gems, g => Assert.True(Vector3.Distance(g.transform.position, new Vector3(0, 0, 8)) > 0.5f));

            foreach (Gem gem in gems)
            {
                // Moving the player onto each gem and waiting 0.5 s collects it, adding to the
                // inventory count and its UI text.
                player.transform.position = gem.transform.position;
                Run(0.5f);
            }
            Assert.Equal(3, player.GetComponent<Inventory>().gemCount);
            Assert.Equal("3", Text("Gems"));
            Assert.Empty(map.GetComponentsInChildren<Gem>());
        }

        /// <summary>Walks the player into a map of mausoleums once the camera has caught up with it.</summary>
        Mausoleum EnterMausoleum()
        {
            StartGame("MausoleumTile");
            var mausoleum = map.GetComponentInChildren<Mausoleum>();
            // Starts 5 units short of the mausoleum along z; the step after the wait leaves the
            // player 3.5 units away.
            player.transform.position = mausoleum.transform.position - Vector3.forward * 5f;
            Run(1f);
            player.transform.position += Vector3.forward * 1.5f;
            Run(0.2f);
            return mausoleum;
        }

        [Fact]
        public void TheMausoleumSpawnsEnemiesAndSpillsGemsWhenTheyAreGone()
        {
            Mausoleum mausoleum = EnterMausoleum();

            // Entering spawns numberOfEnemies enemies and starts the battle music, with no chest
            // yet.
            Assert.True(mausoleum.chest == null);
            AgentHealth[] enemies = mausoleum.GetComponentsInChildren<AgentHealth>();
            Assert.Equal(mausoleum.numberOfEnemies, enemies.Length);
            Assert.Contains(FMODUnity.RuntimeManager.liveInstances, i => i.path == mausoleum.battleMusic && i.isPlaying);

            // 3 damage per enemy clears the encounter, which 2 s later has produced a container
            // explosion and 3 gems.
            foreach (AgentHealth enemy in enemies) enemy.ApplyDamage(3);
            Run(2f);
            Assert.NotNull(mausoleum.GetComponentInChildren<ContainerExplosion>());
            Assert.Equal(3, mausoleum.GetComponentsInChildren<Gem>().Length);
        }

        [Fact]
        public void AMausoleumsEnemyOutOfTheCamerasViewIsGoneAfterFiveSecondsAndTheLastSpillsTheGems()
        {
            Mausoleum mausoleum = EnterMausoleum();
            AgentHealth[] enemies = mausoleum.GetComponentsInChildren<AgentHealth>();
            // One enemy is killed; the other, through the parent of its AgentHealth, is moved 10
            // units behind the camera and so out of its view.
            enemies[0].ApplyDamage(3);
            Transform camera = GameObject.Find("Game/Camera").transform, away = enemies[1].transform.parent;
            away.position = camera.position - camera.forward * 10;

            // Still present at 4.6 s and gone by 5 s; after that, the removal of the last enemy
            // spills 3 gems.
            Run(4.6f);
            Assert.True(away != null);
            Run(0.4f);
            Assert.True(away == null);
            Run(1f);
            Assert.Equal(3, mausoleum.GetComponentsInChildren<Gem>().Length);
        }

        [Fact]
        public void TheAttackClipPlaysItsSoundAndLeavingItEarlyDisablesTheWeapon()
        {
            StartGame();
            var weapon = player.transform.Find("Weapon");

            Press(Axis.Attack);
            Assert.Contains("event:/Weapons/Swing", sounds.ToString());
            Run(0.2f);
            Assert.True(weapon.GetComponent<MeshCollider>().enabled && weapon.GetComponent<TrailRenderer>().enabled);
            Assert.Contains("event:/Weapons/Hit", sounds.ToString());

            // The impact animation, triggered while the attack is still on, turns the weapon
            // collider and trail off at once.
            player.GetComponent<AnimatorController>().TriggerImpactAnimation();
            Assert.False(weapon.GetComponent<MeshCollider>().enabled || weapon.GetComponent<TrailRenderer>().enabled);
        }
    }
}
