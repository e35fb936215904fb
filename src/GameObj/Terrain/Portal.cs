/*
 * Asks an IUIController up the hierarchy to start a new level at this portal's position when a
 * CharacterController enters its trigger sphere.
 */
using UnityEngine;
using UnityFramework.EventSystems;
using UnityFramework.UI;

namespace UnityFramework.GameObj.Terrain
{
    public class Portal : MonoBehaviour
    {
        private SphereCollider sphereCollider;

        public void Start()
        {
            sphereCollider = GetComponent<SphereCollider>();
            sphereCollider.isTrigger = true;
        }

        public void OnTriggerEnter(Collider other)
        {
            if (other is CharacterController)
            {
                ExecuteEvents.ExecuteUp<IUIController>(gameObject, null, (a, b) => a.StartNewLevel(transform.position));
            }
        }
    }
}
