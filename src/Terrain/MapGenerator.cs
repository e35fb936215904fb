using System.Collections.Generic;
using UnityEngine;
using UnityFramework.Audio;
using UnityFramework.EventSystems;
using UnityFramework.GameObj.Actors;
using UnityFramework.Rendering;

namespace UnityFramework.Terrain
{
    /// <summary>
    /// Lays random tiles one after another along +z from the start, with the portal after the
    /// last, as children of this object.
    /// </summary>
    public class MapGenerator : MonoBehaviour, IMapGenerator
    {
        public List<GameObject> tilePrefabs;
        public GameObject portalPrefab;
        public List<GameObject> players;
        public int numberOfTiles = 3;
        public float tileLength = 20f;

        private List<GameObject> map = new List<GameObject>();
        private Vector3 startPosition;

        public void CreateMap()
        {
            CreateMap(Vector3.zero);
            RespawnPlayers();
        }

        /// <summary>
        /// The start stays free of tiles, so a player standing there starts no tile's event.
        /// </summary>
        public void CreateMap(Vector3 portalPosition)
        {
            DestroyMap();
            startPosition = portalPosition;

            for (int i = 1; i <= numberOfTiles; i++)
            {
                LayPiece(tilePrefabs[Random.Range(0, tilePrefabs.Count)], i);
            }

            LayPiece(portalPrefab, numberOfTiles + 1);
        }

        private void LayPiece(GameObject prefab, int index)
        {
            GameObject piece = Instantiate(prefab, startPosition + Vector3.forward * tileLength * index, Quaternion.identity);
            piece.transform.SetParent(transform);
            map.Add(piece);
        }

        /// <summary>
        /// Each player starts again at the map's start with full health, followed by the camera and
        /// the audio listener.
        /// </summary>
        public void RespawnPlayers()
        {
            foreach (GameObject player in players)
            {
                player.transform.position = startPosition;

                ExecuteEvents.ExecuteDown<IHealth>(player, null, (health, data) =>
                {
                    health.Reset();
                    health.ResetBehaviour();
                });
                ExecuteEvents.ExecuteAcrossAndDown<ICamera>(gameObject, null, (camera, data) => camera.SetTarget(player));
                ExecuteEvents.ExecuteDown<IAudioListener>(transform.root.gameObject, null, (audioListener, data) => audioListener.SetTarget(player));
            }
        }

        public void DestroyMap()
        {
            foreach (GameObject piece in map)
            {
                Destroy(piece);
            }

            map.Clear();
        }
    }
}
