/*
 * Runs a one-time ambush when something enters this object's trigger sphere. It swaps ambience for
 * battle music, replaces the chest with a smoke cloud, surrounds the spot with enemies and then
 * polls them each frame. Once every spawned enemy is destroyed, an explosion prefab appears where
 * the last tracked enemy stood and the ambience returns. OnTriggerEnter starts the Event
 * coroutine, which calls DestroyChest and SpawnEnemies before its polling loop. SpawnEnemies fills
 * the enemies list and only that loop empties it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityFramework.EventSystems;
using UnityFramework.Misc;
using UnityFramework.Audio;
using FMODUnity;
using UnityFramework.GameObj.Coroutines;
using UnityFramework.Extensions;
using GameObject = UnityEngine.GameObject;

namespace UnityFramework.GameObj.Terrain
{
    [RequireComponent(typeof(SphereCollider))]
    public class Mausoleum : MonoBehaviour
    {
        public GameObject enemyPrefab, smokeCloudPrefab, containerExplosionPrefab, chest;
        public int numberOfEnemies;

        private SphereCollider sphereCollider;
        /// <summary>
        /// Pose of an enemy last seen alive, kept so the closing explosion has a place after all
        /// the enemies are gone.
        /// </summary>
        private Vector3 lastEnemyPosition;
        private Quaternion lastEnemyRotation;
        private bool hasEventStarted;

        private List<GameObject> enemies = new List<GameObject>();

        [EventRef]
        public string battleMusic, ambienceSFX, introSFX, smokeCloudSFX;

        public void Start()
        {
            sphereCollider = GetComponent<SphereCollider>();
            sphereCollider.isTrigger = true;
        }

        public IEnumerator Event()
        {
            ExecuteEvents.ExecuteDown<IAudioListener>((transform.root).gameObject, null, (a, b) => a.FadeInMusic(battleMusic));     // Audio event
            ExecuteEvents.ExecuteDown<IAudioListener>((transform.root).gameObject, null, (a, b) => a.FadeOutAmbience());               // Audio event
            DestroyChest();
            SpawnEnemies();

            yield return null;

            ExecuteEvents.ExecuteDown<IAnimator>(gameObject, null, (a, b) => a.TriggerIntroAnimation());       // Animation event

            while (enemies.Count > 0)
            {
                // Walks backwards so RemoveAt does not shift entries still to be visited, and
                // Unity's overloaded null check also matches destroyed objects. Because index 0 is
                // read last, the saved pose belongs to the lowest-index enemy still alive.
                for (var i = enemies.Count - 1; i > -1; i--)
                {
                    if (enemies[i] != null)
                    {
                        lastEnemyPosition = enemies[i].transform.position;
                        lastEnemyRotation = enemies[i].transform.rotation;
                    }

                    if (enemies[i] == null)
                        enemies.RemoveAt(i);
                }

                yield return null;

            }

            var exp = Instantiate(containerExplosionPrefab, lastEnemyPosition, lastEnemyRotation);
            exp.transform.parent = gameObject.transform;

            ExecuteEvents.ExecuteDown<IAudioListener>((transform.root).gameObject, null, (a, b) => a.FadeInAmbience(ambienceSFX));       // Audio event
            ExecuteEvents.ExecuteDown<IAudioListener>((transform.root).gameObject, null, (a, b) => a.FadeOutMusic());                // Audio event
        }

        public void DestroyChest()
        {
            RuntimeManager.PlayOneShot(smokeCloudSFX, transform.position);
            gameObject.InstantiateThenDestroy(smokeCloudPrefab, 3);
            Destroy(chest);
        }

        public void SpawnEnemies()
        {
            RuntimeManager.PlayOneShot(introSFX, transform.position);

            // Uses integer division, so numberOfEnemies must be above zero. With 4 enemies the
            // angles are 90, 180, 270 and 360; with 7 the step is 51 and the last angle is 357.
            var buffer = 360 / numberOfEnemies;
            var angle = buffer;

            for (var i = 0; i < numberOfEnemies; i++)
            {
                var pos = transform.position;
                var go = Instantiate(enemyPrefab, pos, Quaternion.Euler(0, angle, 0));
                go.AddComponent<DestroyAgentIfOutOfRange>();
                go.transform.SetParent(transform);
                // Stepping 6 units back along its own forward leaves each enemy on a circle of
                // radius 6, facing the centre.
                go.transform.position -= go.transform.forward * 6;
                RuntimeManager.PlayOneShot(smokeCloudSFX, go.transform.position);
                go.InstantiateThenDestroy(smokeCloudPrefab, 3);
                enemies.Add(go);
                angle += buffer;
            }
        }

        public void OnTriggerEnter(Collider other)
        {
            // Any collider starts the event, and the flag keeps later entries from starting it
            // again.
            if (!hasEventStarted)
                StartCoroutine(Event());

            hasEventStarted = true;
        }
    }
}
