/*
 * Keeps a trigger sphere around the actor and reports CharacterController colliders on other
 * layers to ITarget handlers as they enter, stay and leave. Locking on widens the radius from
 * normalRange to lockOnRange and asks the ITarget side to drop sphere targets that are now outside
 * the collider.
 */
using UnityEngine;
using UnityFramework.EventSystems;

namespace UnityFramework.GameObj.Actors
{
    [RequireComponent(typeof(SphereCollider))]
	public class SphereTarget : MonoBehaviour, ISphereTarget
	{
        SphereCollider sphereCollider;
        public float normalRange = 6.0f;
        public float lockOnRange = 12.0f;

        public void Start()
        {
            sphereCollider = GetComponent<SphereCollider>();
            sphereCollider.isTrigger = true;
            sphereCollider.radius = normalRange;
        }

        public void SetRadius(bool isLockedOn)
        {
            if (isLockedOn)
                sphereCollider.radius = lockOnRange;
            else
                sphereCollider.radius = normalRange;

            ExecuteEvents.ExecuteUp<ITarget>(this.gameObject, null, (x, y) => x.ClearSphereTargets(sphereCollider));
        }

        public void OnTriggerEnter(Collider other)
        {
            // Same-layer colliders are skipped, so an actor never targets objects on its own
            // layer.
            if (other is CharacterController && !(other.gameObject.layer == this.gameObject.layer))
                ExecuteEvents.ExecuteUp<ITarget>(this.gameObject, null, (x, y) => x.AddSphereTarget(other.gameObject)); 
        }
        /// <summary>
        /// Re-reported on every physics step while the collider stays inside; AddSphereTarget
        /// ignores duplicates, so repeats do not grow the list.
        /// </summary>
        public void OnTriggerStay(Collider other)
        {
            if (other is CharacterController && !(other.gameObject.layer == this.gameObject.layer))
                ExecuteEvents.ExecuteUp<ITarget>(this.gameObject, null, (x, y) => x.AddSphereTarget(other.gameObject));
        }
        public void OnTriggerExit(Collider other)
        {
            if (other is CharacterController && !(other.gameObject.layer == this.gameObject.layer))
                ExecuteEvents.ExecuteUp<ITarget>(this.gameObject, null, (x, y) => x.RemoveSphereTarget(other.gameObject));
        }
	}
}
