/*
 * Event-system handler that destroys or creates the map, optionally at a portal position, and
 * respawns players.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityFramework.EventSystems;

namespace UnityFramework.Terrain
{
    public interface IMapGenerator : IEventSystemHandler
    {
        void DestroyMap();

        void RespawnPlayers();

        void CreateMap();

        void CreateMap(Vector3 portalPosition);
    }
}
