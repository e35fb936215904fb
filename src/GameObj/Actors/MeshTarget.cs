/*
 * Uses this object's mesh as a trigger volume that reports CharacterControllers on other layers to
 * an ITarget handler up the hierarchy. Start makes the MeshCollider convex and a trigger, since
 * Unity supports triggers only on convex mesh colliders. Enter and Stay both call AddMeshTarget,
 * so the handler receives repeated adds on every physics step; Exit removes the object.
 */
using UnityEngine;
using UnityFramework.EventSystems;

namespace UnityFramework.GameObj.Actors
{
	[RequireComponent(typeof(MeshCollider))]
	public class MeshTarget : MonoBehaviour
	{
		private MeshCollider meshCollider;

		public void Start()
		{
			meshCollider = GetComponent<MeshCollider>();
			meshCollider.convex = true;
			meshCollider.isTrigger = true;
		}

		public void OnTriggerEnter(Collider other)
		{
			if(other is CharacterController && other.gameObject.layer != gameObject.layer)
			{
				gameObject.ExecuteUp<ITarget>((target, thisGameObject) => target.AddMeshTarget(other.gameObject));
			}
		}

		public void OnTriggerStay(Collider other)
		{
			if(other is CharacterController && other.gameObject.layer != gameObject.layer)
			{
				gameObject.ExecuteUp<ITarget>((target, thisGameObject) => target.AddMeshTarget(other.gameObject));
			}
		}

		public void OnTriggerExit(Collider other)
		{
			if(other is CharacterController && other.gameObject.layer != gameObject.layer)
			{
				gameObject.ExecuteUp<ITarget>((target, thisGameObject) => target.RemoveMeshTarget(other.gameObject));
			}
		}
	}
}
