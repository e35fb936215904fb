/*
 * Event-system handler for target tracking: add or remove mesh and sphere targets by game object,
 * toggle lock-on, and clear sphere targets for a collider.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityFramework.EventSystems;

namespace UnityFramework.GameObj.Actors
{
    public interface ITarget : IEventSystemHandler
    {
        void AddMeshTarget(GameObject gameObject);
        void AddSphereTarget(GameObject gameObject);
        void RemoveMeshTarget(GameObject gameObject);
        void RemoveSphereTarget(GameObject gameObject);
        void SetLockOn(bool isLockedOn);
        void ClearSphereTargets(SphereCollider collider);
    }
}
