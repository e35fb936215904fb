/*
 * Builds the game or the showcase as an object tree in code. BuildGame sets the layer collision
 * rules first, then makes the prefab templates through Host.Prefab. It makes the impact and smoke
 * effects, the gem, the enemy, the container explosion and the portal, because the tiles, actors
 * and healths built later take them as field values. It then builds the UI panels wired to
 * UIController, the cameras, light, map generator, stopwatch, event system and player under a
 * "Game" root, and finally fills the map generator's fields. Child, Add, Box and Panel are the
 * helpers every builder uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FMODUnity;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityFramework.AI;
using UnityFramework.Audio.Behaviours;
using UnityFramework.Debug;
using UnityFramework.Effects;
using UnityFramework.GameObj.Actors;
using UnityFramework.GameObj.Actors.Behaviours;
using UnityFramework.GameObj.Coroutines;
using UnityFramework.GameObj.Objects;
using UnityFramework.GameObj.Terrain;
using UnityFramework.Input;
using UnityFramework.Lights;
using UnityFramework.Mesh;
using UnityFramework.Misc;
using UnityFramework.Rendering;
using UnityFramework.Terrain;
using UnityFramework.UI;
using UnityFramework.UI.UIStates;
using Camera = UnityFramework.Rendering.Camera;
using DirectionalLight = UnityFramework.Lights.DirectionalLight;

namespace Game
{
    /// <summary>
    /// The scenes as the engine's scene files would hold them: hierarchy, components, field
    /// values, layers, prefabs, clips and button wiring. Missing art is a small box mesh.
    /// </summary>
    public static class Scenes
    {
        /// <summary>The layers of the engine's project settings.</summary>
        public static class Layers
        {
            /// <summary>
            /// Layer indices that SetLayerCollisions and every builder use; the loop over layers in
            /// SetLayerCollisions runs 0 to 31, so these must stay in that range.
            /// </summary>
            public const int Player = 8, Enemy = 9, PlayerWeapon = 10, EnemyWeapon = 11, Item = 12, Level = 13, Targets = 14;
        }

        /// <summary>
        /// Returns the "Game" root; the prefabs are built first because the UI, tiles and actors
        /// below keep references to them.
        /// </summary>
        public static GameObject BuildGame()
        {
            // Physics.IgnoreLayerCollision is project-wide, so the rules hold for every object
            // made afterwards, prefab copies included.
            SetLayerCollisions();
            var game = new GameObject("Game");

            // Prefabs: assets outside the scene, which the game copies into it.
            GameObject impact = Effect("ImpactEffect", light => light.AddComponent<FadeLight>());
            GameObject smoke = Effect("SmokeCloud", light => light.AddComponent<GrowLight>());
            // The gem must exist before the explosion and the container tile, which list it as
            // their item prefab.
            GameObject gem = Gem();
            // Built from the impact and smoke prefabs, and needed before the mausoleum tile that
            // spawns it.
            GameObject enemy = Enemy(impact, smoke);
            var explosion = Host.Prefab("ContainerExplosion");
            // The list holds the same gem prefab three times rather than three different prefabs.
            Add<ContainerExplosion>(explosion, e => { e.itemPrefabs = new List<GameObject> { gem, gem, gem }; e.itemSFX = "event:/Items/Spill"; });
            GameObject portal = Portal();

            // Every panel is a child of "UI", and each button callback captures this one
            // UIController.
            var ui = Child(game, "UI");
            var uiController = ui.AddComponent<UIController>();
            (string, Action) exit = ("Exit", () => { uiController.PlayNegativeSFX(); uiController.ExitToTitleScreen(); });
            uiController.selectedSFX = "event:/UI/Selected";
            uiController.positiveSFX = "event:/UI/Positive";
            uiController.negativeSFX = "event:/UI/Negative";
            // Panel makes the first button the default, so Start is selected on the main menu.
            uiController.mainMenuUIState = Panel<MainMenuUIState>(ui, "MainMenu", "Main menu",
                ("Start", () => { uiController.PlayPositiveSFX(); uiController.StartGame(); }),
                ("Credits", () => { uiController.PlaySelectedSFX(); uiController.Credits(); }));
            // A null message and no buttons give a bare panel that holds only the HUD children
            // added next.
            uiController.gameUIState = Panel<GameUIState>(ui, "GamePanel", null);
            uiController.gameUIState.ambienceSFX = "event:/Ambience/Graveyard";
            // The HUD texts sit under the game panel, so they show and hide with it.
            Add<HealthUI>(Child(uiController.gameUIState.gameObject, "Health"));
            Add<GemUI>(Child(uiController.gameUIState.gameObject, "Gems"));
            Add<StopwatchUI>(Child(uiController.gameUIState.gameObject, "Time"));
            uiController.pauseUIState = Panel<PauseUIState>(ui, "Pause", "Paused",
                ("Resume", () => { uiController.PlayNegativeSFX(); uiController.ReturnToGame(); }), exit);
            // The slider sits on the pause panel and drives camera sensitivity through the
            // listener added further down.
            var sensitivity = Child(uiController.pauseUIState.gameObject, "Sensitivity").AddComponent<Slider>();
            // Set before the Settings listener is attached, so this starting value does not call
            // SetCameraSensitivty.
            sensitivity.value = Settings.cameraSensitivity;
            // Game over and time up use the plain UIState base, with Continue and the shared Exit
            // action.
            uiController.gameOverUIState = Panel<UIState>(ui, "GameOver", "Game over",
                ("Continue", () => { uiController.PlayPositiveSFX(); uiController.Continue(); }), exit);
            // Exit is its only button, so it is also the default one.
            uiController.timeUpUIState = Panel<UIState>(ui, "TimeUp", "Time up", exit);
            uiController.creditsUIState = Panel<CreditsUIState>(ui, "Credits", "Made by the developers",
                ("Back", () => { uiController.PlayNegativeSFX(); uiController.ReturnToTitleScreen(); }));

            // The "MainCamera" tag is what Unity's Camera.main looks up.
            var camera = Child(game, "Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            var miniMap = Child(game, "MiniMap");
            // Thirty units above the origin and pitched 90 degrees, so the minimap camera looks
            // straight down on the map.
            miniMap.transform.position = new Vector3(0, 30, 0);
            miniMap.transform.eulerAngles = new Vector3(90, 0, 0);
            miniMap.AddComponent<MiniMapCamera>();
            Child(game, "Audio").AddComponent<UnityFramework.Audio.AudioListener>();
            // A DirectionalLight component and an engine Light go on the same object.
            Add<DirectionalLight>(Child(game, "Light")).gameObject.AddComponent<Light>();
            // Kept in a local because its fields are filled only once the player and the tile
            // prefabs exist.
            var map = Add<MapGenerator>(Child(game, "Map"));
            // A limit of five minutes and zero seconds.
            Add<Stopwatch>(Child(game, "Stopwatch"), s => { s.maxMinutes = 5; s.maxSeconds = 0; });
            var eventSystem = Child(game, "EventSystem");
            eventSystem.AddComponent<EventSystem>();
            eventSystem.AddComponent<Axis>();
            Child(game, "Debug").AddComponent<DebugControls>();
            // The Settings component is created here, and its method becomes the pause slider's
            // listener.
            sensitivity.onValueChanged.AddListener(Child(game, "Settings").AddComponent<Settings>().SetCameraSensitivty);

            // A non-null parent makes Actor put the player in the scene, while the enemy is a
            // prefab.
            GameObject player = Actor(game, "Player", Layers.Player, Layers.PlayerWeapon, impact, smoke);
            // The player moves at 5, the enemy at 3.
            Add<Move>(player, m => Steps(m, impact, 5f));
            Add<Controller>(player, c => { c.lockOnSFX = "event:/UI/LockOn"; c.releaseLockOnSFX = "event:/UI/ReleaseLockOn"; });
            player.AddComponent<Inventory>();
            // Health lives on a "Health" child, with a maximum of 2 for the player.
            Add<Health>(Child(player, "Health"), h => Effects(h, impact, smoke, 2));
            // The Targets layer is ignored by both weapon layers, so neither side's weapon
            // collides with the player's target volumes.
            var targets = Child(player, "Targets", Layers.Targets);
            Add<UnityFramework.GameObj.Actors.Targets>(targets, t => t.changeTargetSFX = "event:/UI/ChangeTarget");
            targets.AddComponent<SphereTarget>();
            var meshTarget = Child(targets, "MeshTarget", Layers.Targets);
            // The 3 by 2 by 8 box is centred 4 ahead and 1 up, so it spans local z 0 to 8 and y 0
            // to 2 in front of the player.
            meshTarget.transform.localPosition = new Vector3(0, 1, 4);
            Box(meshTarget, new Vector3(3, 2, 8)).AddComponent<MeshTarget>();

            // MapGenerator picks one of these two prefabs at random for each tile.
            map.tilePrefabs = new List<GameObject> { MausoleumTile(enemy, smoke, explosion), ContainerTile(gem, impact) };
            map.portalPrefab = portal;
            map.players = new List<GameObject> { player };
            // With 3 tiles of length 20, tiles land 20, 40 and 60 ahead of the start and the
            // portal 80 ahead.
            map.numberOfTiles = 3;
            map.tileLength = 20f;
            return game;
        }

        /// <summary>
        /// SetLayerCollisions is not called, and every object stays on its parent's layer.
        /// </summary>
        public static GameObject BuildShowcase()
        {
            var showcase = new GameObject("Showcase");
            var item = Child(showcase, "Object");
            Box(item, Vector3.one);
            var camera = Child(showcase, "Camera");
            camera.tag = "MainCamera";
            // The box is the ShowcaseCamera's showcaseObject, with rotateCamera turned on.
            Add<ShowcaseCamera>(camera, c => { c.showcaseObject = item.transform; c.rotateCamera = true; });
            Child(showcase, "Debug").AddComponent<DebugControls>();
            return showcase;
        }

        /// <summary>What the engine's project settings hold: which layers never meet.</summary>
        static void SetLayerCollisions()
        {
            // Each weapon layer ignores its own side, itself, the Targets layer and the other
            // weapon layer; the enemy weapon also ignores layer 0, Unity's Default layer.
            foreach (var (a, b) in new[] { (Layers.PlayerWeapon, Layers.Player), (Layers.PlayerWeapon, Layers.PlayerWeapon), (Layers.PlayerWeapon, Layers.Targets), (Layers.PlayerWeapon, Layers.EnemyWeapon),
                (Layers.EnemyWeapon, Layers.Enemy), (Layers.EnemyWeapon, Layers.EnemyWeapon), (Layers.EnemyWeapon, Layers.Targets), (Layers.EnemyWeapon, 0) })
                Physics.IgnoreLayerCollision(a, b);
            // Item and Level collide only with Player: every other layer from 0 to 31 is ignored,
            // themselves and each other included.
            for (int layer = 0; layer < 32; layer++)
                if (layer != Layers.Player)
                {
                    Physics.IgnoreLayerCollision(Layers.Item, layer);
                    Physics.IgnoreLayerCollision(Layers.Level, layer);
                }
        }

        #region Actors

        /// <summary>The shape that the player and the enemies share.</summary>
        static GameObject Actor(GameObject parent, string name, int layer, int weaponLayer, GameObject impact, GameObject smoke)
        {
            // A null parent makes a standalone prefab, as for the enemy; otherwise the actor is a
            // scene child, as for the player.
            GameObject actor = parent == null ? Host.Prefab(name) : Child(parent, name);
            actor.layer = layer;
            // Each actor gets its own clip list, because Clips builds new clips on every call.
            Add<Animator>(actor, a => a.clips = Clips());
            actor.AddComponent<AnimatorController>();
            actor.AddComponent<AnimationEvents>();
            actor.AddComponent<Attack>();
            // The weapon takes its own weapon layer, while the body below keeps the actor's layer.
            var weapon = Child(actor, "Weapon", weaponLayer);
            // The 0.2 by 0.2 by 1.2 blade sits 1 up and 0.8 ahead, so it reaches from z 0.2 to
            // 1.4.
            weapon.transform.localPosition = new Vector3(0, 1, 0.8f);
            Box(weapon, new Vector3(0.2f, 0.2f, 1.2f));
            Add<Weapon>(weapon, w => w.weaponSFX = "event:/Weapons/Hit");
            weapon.AddComponent<WeaponTrail>();
            var body = Child(actor, "Body", layer);
            body.transform.localPosition = new Vector3(0, 1, 0);
            // The 2-high body centred 1 up puts its base at the actor's origin; Box adds the
            // MeshFilter that MeshEffects requires.
            Box(body, new Vector3(0.8f, 2f, 0.6f)).AddComponent<MeshEffects>();
            return actor;
        }

        /// <summary>
        /// Fills the shared health fields; only maxHealth differs between the player and the enemy.
        /// </summary>
        static void Effects(Health health, GameObject impact, GameObject smoke, int maxHealth)
        {
            health.maxHealth = maxHealth;
            // One impact prefab serves as the normal, final and fall impact.
            health.impactEffect = health.finalImpactEffect = health.fallImpact = impact;
            health.smokeCloudEffect = smoke;
            health.impactSFX = "event:/Actors/Impact";
            health.hurtSFX = "event:/Actors/Hurt";
            health.deathSFX = "event:/Actors/Death";
            health.smokeCloudSFX = "event:/Actors/SmokeCloud";
        }

        /// <summary>
        /// Fills the shared Move fields; the roll and jump impacts use the same prefab.
        /// </summary>
        static void Steps(Move move, GameObject impact, float speed)
        {
            move.speed = speed;
            move.rollImpactEffect = move.jumpImpactEffect = impact;
            move.jumpImpactSFX = "event:/Actors/JumpImpact";
            move.jumpAttackSFX = "event:/Actors/JumpAttack";
            move.footstepSFX = "event:/Actors/Footstep";
        }

        static GameObject Enemy(GameObject impact, GameObject smoke)
        {
            GameObject enemy = Actor(null, "Enemy", Layers.Enemy, Layers.EnemyWeapon, impact, smoke);
            // The agent's speed of 3 matches the AgentMove speed set next.
            Add<NavMeshAgent>(enemy, a => { a.speed = 3f; a.stoppingDistance = 1f; });
            Add<AgentMove>(enemy, m => Steps(m, impact, 3f));
            enemy.AddComponent<AIController>();
            enemy.AddComponent<NavMeshInstantiator>();
            // The enemy uses AgentHealth with a maximum of 3.
            Add<AgentHealth>(Child(enemy, "Health"), h => Effects(h, impact, smoke, 3));
            // Unlike the player's targets, these stay on the Enemy layer.
            var targets = Child(enemy, "Targets", Layers.Enemy);
            targets.AddComponent<AgentTargets>();
            targets.AddComponent<SphereTarget>();
            var icon = Child(enemy, "Icon");
            icon.transform.localPosition = new Vector3(0, 2.5f, 0);
            Box(icon, Vector3.one * 0.3f);
            // The icon is white and turns red when locked on.
            Add<TargetIcon>(icon, i => { i.color = new Color(1, 1, 1); i.lockOnColor = new Color(1, 0, 0); });
            // The lambda reads components already on the enemy, so this must come after
            // NavMeshAgent and AIController are added.
            Add<DisableIfOutsideCamFrust>(enemy, d =>
            {
                d.collider = enemy.GetComponent<CharacterController>();
                d.navMeshAgent = enemy.GetComponent<NavMeshAgent>();
                d.monoBehaviours = new List<MonoBehaviour> { enemy.GetComponent<AIController>() };
                d.gameObjects = new List<GameObject> { icon, targets };
            });
            // Finds the body by the "Body" name that Actor gives it, so renaming it there breaks
            // this.
            Add<DisableColliderIfRendererNotVisible>(enemy, d => d.renderer = enemy.transform.Find("Body").GetComponent<MeshRenderer>());
            return enemy;
        }

        /// <summary>Plain clips for the triggers, with the events and behaviours the actors answer.</summary>
        static List<AnimationClip> Clips()
        {
            // A null number gives intParameter 0 with hasParameter false, which keeps "no
            // argument" apart from an argument of 0.
            AnimationClip Clip(string trigger, float length, params (float time, string method, int? number)[] events)
            {
                var clip = new AnimationClip { name = trigger, length = length };
                foreach (var (time, method, number) in events)
                    clip.events.Add(new AnimationEvent { time = time, functionName = method, intParameter = number ?? 0, hasParameter = number != null });
                return clip;
            }
            // Each call makes new behaviour instances, so the attack and jump attack clips do not
            // share them.
            List<StateMachineBehaviour> Swing(string sound) => new List<StateMachineBehaviour>
            {
                new PlaySFX { SFX = sound },
                (StateMachineBehaviour)ScriptableObject.CreateInstance(typeof(DisableWeapon)),
            };

            // The 0.5 s attack turns the trail on at 0.05, slides at 0.1, enables the collider
            // with argument 1 and plays the sound at 0.15, and ends both by 0.4.
            AnimationClip attack = Clip("Attack", 0.5f, (0.05f, "EnableWeaponTrail", null), (0.1f, "Slide", null), (0.15f, "EnableWeaponCollider", 1),
                (0.15f, "WeaponSFX", null), (0.35f, "DisableWeaponCollider", null), (0.4f, "DisableWeaponTrail", null));
            attack.behaviours = Swing("event:/Weapons/Swing");
            // The jump attack passes 2 to EnableWeaponCollider, where the plain attack passes 1.
            AnimationClip jumpAttack = Clip("JumpAttack", 0.7f, (0f, "JumpAttack", null), (0f, "JumpAttackSFX", null), (0.1f, "EnableWeaponTrail", null),
                (0.25f, "EnableWeaponCollider", 2), (0.3f, "JumpImpactEffect", null), (0.3f, "JumpImpactSFX", null), (0.5f, "DisableWeaponCollider", null),
                (0.55f, "DisableWeaponTrail", null));
            jumpAttack.behaviours = Swing("event:/Weapons/HeavySwing");
            // Within its 1.5 s, the fall impact comes at 0.5, the death sound at 1 and the death
            // effect at 1.2.
            AnimationClip finalImpact = Clip("FinalImpact", 1.5f, (0.5f, "FallImpactEffect", null), (1f, "DeathEffectSFX", null), (1.2f, "DeathEffect", null));
            finalImpact.interruptible = false;
            // An 0.8 s looping clip fires each method at 0.2 and 0.6; for Speed, that is Walk and
            // Run footsteps at both times, four events per loop.
            AnimationClip Loop(string parameter, params string[] methods)
            {
                AnimationClip clip = Clip(parameter, 0.8f, methods.SelectMany(m => new (float, string, int?)[] { (0.2f, m, null), (0.6f, m, null) }).ToArray());
                clip.loop = true;
                return clip;
            }
            // Each clip is named after the trigger or parameter that starts it.
            return new List<AnimationClip>
            {
                Loop(AnimatorBool.IsStrafing, "StrafeFootstepSFX"), Loop(AnimatorFloat.Speed, "WalkFootstepSFX", "RunFootstepSFX"),
                attack, jumpAttack,
                Clip("Roll", 0.5f, (0f, "Roll", null), (0.3f, "RollImpactEffect", null)),
                Clip("Backflip", 0.5f, (0f, "Backflip", null), (0.3f, "JumpImpactEffect", null), (0.3f, "JumpImpactSFX", null)),
                Clip("JumpRight", 0.4f, (0f, "JumpRight", null), (0.3f, "JumpImpactSFX", null)),
                Clip("JumpLeft", 0.4f, (0f, "JumpLeft", null), (0.3f, "JumpImpactSFX", null)),
                Clip("Impact", 0.3f),
                finalImpact,
                Clip("Intro", 1f, (0.6f, "FallImpactEffect", null)),
            };
        }

        #endregion

        #region Level

        /// <summary>
        /// The ground is 20 long, the same as tileLength, and centred on the tile, so a tile placed
        /// at z 20 covers z 10 to 30.
        /// </summary>
        static GameObject Tile(string name)
        {
            GameObject tile = Host.Prefab(name);
            var ground = Child(tile, "Ground");
            Box(ground, new Vector3(12, 0.1f, 20));
            return tile;
        }

        static GameObject MausoleumTile(GameObject enemy, GameObject smoke, GameObject explosion)
        {
            GameObject tile = Tile("MausoleumTile");
            // On the Level layer, the mausoleum collides only with the player.
            var mausoleum = Child(tile, "Mausoleum", Layers.Level);
            var chest = Child(mausoleum, "Chest");
            Box(chest, new Vector3(1, 0.6f, 0.6f));
            // The mausoleum spawns 2 enemies from the enemy prefab and uses the smoke and
            // explosion prefabs.
            Add<Mausoleum>(mausoleum, m =>
            {
                m.enemyPrefab = enemy; m.smokeCloudPrefab = smoke; m.containerExplosionPrefab = explosion; m.chest = chest;
                m.numberOfEnemies = 2;
                m.battleMusic = "event:/Music/Battle"; m.ambienceSFX = "event:/Ambience/Graveyard";
                m.introSFX = "event:/Actors/Intro"; m.smokeCloudSFX = "event:/Actors/SmokeCloud";
            });
            // The SphereCollider is read only after the Mausoleum component is in place, and gets
            // a radius of 4.
            mausoleum.GetComponent<SphereCollider>().radius = 4f;
            return tile;
        }

        static GameObject ContainerTile(GameObject gem, GameObject impact)
        {
            GameObject tile = Tile("ContainerTile");
            var container = Child(tile, "Container");
            // Half a unit up, the unit box's base is at the tile's origin, 4 units back from its
            // centre.
            container.transform.localPosition = new Vector3(0, 0.5f, -4);
            Box(container, new Vector3(1, 1, 1)).AddComponent<MeshEffects>();
            // Added after Box, so the object already has its mesh.
            container.AddComponent<MeshCollider>();
            container.AddComponent<AnimatorController>();
            Add<Container>(container, c =>
            {
                c.impactEffect = impact;
                // The container lists the gem prefab four times, where the explosion lists it
                // three.
                c.itemPrefabs = new List<GameObject> { gem, gem, gem, gem };
                c.impactSFX = "event:/Items/ContainerHit"; c.openSFX = "event:/Items/ContainerOpen"; c.itemSFX = "event:/Items/Spill";
            });
            return tile;
        }

        static GameObject Gem()
        {
            GameObject gem = Host.Prefab("Gem");
            // On the Item layer, gems collide only with the player.
            gem.layer = Layers.Item;
            Box(gem, Vector3.one * 0.3f);
            Add<Gem>(gem, g => g.pickUpSFX = "event:/Items/Gem");
            gem.GetComponent<Rigidbody>().mass = 5f;
            // A trigger sphere of radius 0.3 sits next to the box mesh.
            Add<SphereCollider>(gem, c => { c.isTrigger = true; c.radius = 0.3f; });
            return gem;
        }

        static GameObject Portal()
        {
            GameObject portal = Host.Prefab("Portal");
            portal.layer = Layers.Level;
            Box(portal, new Vector3(2, 3, 0.3f));
            // A sphere of radius 1.5 around the 2 by 3 portal.
            Add<SphereCollider>(portal, c => c.radius = 1.5f);
            portal.AddComponent<Portal>();
            return portal;
        }

        /// <summary>A light that fades or grows, facing the camera.</summary>
        static GameObject Effect(string name, Action<GameObject> light)
        {
            // The callback runs on the prefab itself, before Billboard is added.
            GameObject effect = Host.Prefab(name);
            light(effect);
            effect.AddComponent(typeof(Billboard));
            return effect;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// A layer of -1 means the child takes its parent's layer; SetParent with false keeps the
        /// child's local pose at zero under its parent.
        /// </summary>
        static GameObject Child(GameObject parent, string name, int layer = -1)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            child.layer = layer >= 0 ? layer : parent.layer;
            return child;
        }

        /// <summary>
        /// The optional setup runs on the new component before it is returned.
        /// </summary>
        static T Add<T>(GameObject go, Action<T> setup = null) where T : Component
        {
            T component = go.AddComponent<T>();
            setup?.Invoke(component);
            return component;
        }

        /// <summary>The placeholder for missing art: a box mesh, drawn and collided with.</summary>
        static GameObject Box(GameObject go, Vector3 size)
        {
            var mesh = new UnityEngine.Mesh { name = "Box" };
            var vertices = new Vector3[8];
            // Bits 0, 1 and 2 of i pick the x, y and z signs; for example, i = 5 gives (+x, -y,
            // +z) times half the size.
            for (int i = 0; i < 8; i++)
                vertices[i] = Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
            mesh.vertices = vertices;
            (go.GetComponent<MeshFilter>() ?? go.AddComponent<MeshFilter>()).sharedMesh = mesh;
            if (go.GetComponent<MeshRenderer>() == null) go.AddComponent<MeshRenderer>();
            return go;
        }

        /// <summary>A panel of the UI with an optional message and its buttons, the first one its default.</summary>
        static T Panel<T>(GameObject ui, string name, string message, params (string label, Action click)[] buttons) where T : UIState
        {
            var panel = Child(ui, name);
            T state = panel.AddComponent<T>();
            if (message != null) Child(panel, "Message").AddComponent<Text>().text = message;
            // Each button is a child named by its label, with a Text showing that label.
            foreach (var (label, click) in buttons)
            {
                var go = Child(panel, label);
                go.AddComponent<Text>().text = label;
                var button = go.AddComponent<Button>();
                // The lambda wraps the Action so that it fits the button's click event.
                button.onClick.AddListener(() => click());
                // Only the first button is stored, so Resume becomes the pause panel's default and
                // Exit does not.
                if (state.defaultButton == null) state.defaultButton = button;
            }
            return state;
        }

        #endregion
    }
}
