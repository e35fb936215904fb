/*
 * Builds the example's game scene for each test and keeps handles to its UI controller, map
 * generator, player and an enemy source. It then steps through the title panel's fade so the
 * buttons respond from the first press. StartGame can narrow the tile set by name before pressing
 * Submit. The helpers read panel text, reach the player's health and spawn enemies under the map.
 */
using System.Linq;
using Game;
using UnityEngine;
using UnityFramework.GameObj.Actors;
using UnityFramework.GameObj.Terrain;
using UnityFramework.Input;
using UnityFramework.Terrain;
using UnityFramework.UI;

namespace UnityFramework.Tests
{
    /// <summary>The example's game scene, as the program joins it.</summary>
    public abstract class GameTest : EngineTest
    {
        protected readonly GameObject game;
        protected readonly UIController ui;
        protected readonly MapGenerator map;
        protected readonly GameObject player;
        protected readonly Mausoleum mausoleumPrefab;

        protected GameTest()
        {
            game = Scenes.BuildGame();
            ui = game.GetComponentInChildren<UIController>();
            map = game.GetComponentInChildren<MapGenerator>();
            player = GameObject.Find("Game/Player");
            // Taken from the first tile prefab that has a Mausoleum child, before any StartGame
            // filter narrows the list.
            mausoleumPrefab = map.tilePrefabs.Select(t => t.transform.Find("Mausoleum")).First(m => m != null).GetComponent<Mausoleum>();
            Run(FadeIn);
        }

        /// <summary>How long a shown panel's buttons take to fade in before they can be pressed.</summary>
        protected const float FadeIn = 1.1f;

        protected void StartGame(params string[] tiles)
        {
            // With no names given, every prefab stays, while names that match nothing leave the
            // list empty.
            if (tiles.Length > 0) map.tilePrefabs = map.tilePrefabs.Where(t => tiles.Contains(t.name)).ToList();
            Press(Axis.Submit);
            Run(0.1f);
        }

        protected string Text(string name) => GameObject.Find("Game/UI/GamePanel/" + name).GetComponent<UnityEngine.UI.Text>().text;

        protected Health PlayerHealth => player.GetComponentInChildren<Health>();

        protected GameObject SpawnEnemy(Vector3 position)
        {
            // The enemy is spawned facing the player, and parenting it to the map puts it among
            // the map's pieces.
            GameObject enemy = Object.Instantiate(mausoleumPrefab.enemyPrefab, position, Quaternion.LookRotation(player.transform.position - position));
            enemy.transform.SetParent(map.transform);
            return enemy;
        }
    }
}
