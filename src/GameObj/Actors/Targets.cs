/*
 * Chooses which nearby object an actor aims at and keeps related systems in step. Two lists feed
 * it, meshTargets and sphereTargets, filled by the Add and Remove methods, and GetClosestTarget
 * prefers the mesh list whenever it has entries. UpdateCoroutine polls every 0.025 seconds and
 * moves the target icon from the old pick to the new one, while SetChampion runs every 2 seconds
 * and marks the closest sphere target as champion through IAIController. While locked on, the
 * current target is held until it is gone; then the next closest is locked and the camera is
 * switched to lock-on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FMODUnity;
using UnityFramework.EventSystems;
using UnityFramework.AI;
using UnityFramework.Rendering;
using UnityFramework.Rendering.CameraStates;
using UnityFramework.Input;

namespace UnityFramework.GameObj.Actors
{
    public class Targets : MonoBehaviour, ITarget
    {     
        public GameObject target;
        public GameObject oldTarget;

        public List<GameObject> meshTargets;
        public List<GameObject> sphereTargets;

        [EventRef]
        public string changeTargetSFX;

        public void OnEnable()
        {
            StartCoroutine(UpdateCoroutine());
            StartCoroutine(SetChampion());
        }
        public IEnumerator UpdateCoroutine()
        {
            while (true)
            {
                // While locked on, a target is replaced only once it compares equal to null, as a
                // destroyed object does in Unity; the closest remaining one is then picked.
                if (!isLockedOn || target == null)
                    target = GetClosestTarget();

                if (target != oldTarget)
                {
                    if (target != null)
                    {
                        ExecuteEvents.ExecuteDown<ITargetIcon>(target, null, (x, y) => x.EnableRenderer());

                        // Reached while locked on only after the locked target vanished, so the
                        // new pick is re-locked: sound, icon colour, sphere radius, handlers and
                        // camera.
                        if (isLockedOn)
                        {
                            RuntimeManager.PlayOneShot(changeTargetSFX, new UnityEngine.Vector3());

                            SetLockOn(true);
                            ExecuteEvents.ExecuteUp<ICamera>(transform.gameObject, null, (x, y) => x.SwitchState(new LockOnCameraState(false)));
                        }
                    }
                    if (oldTarget != null)
                    {
                        ExecuteEvents.ExecuteDown<ITargetIcon>(oldTarget, null, (x, y) => x.DisableRenderer());
                    }
                }

                oldTarget = target;
                yield return new WaitForSeconds(0.025f);
            }
        }

        public IEnumerator SetChampion()
        {
            while (true)
            {
                var closestTarget = GetClosestTarget();

                if (closestTarget != null)
                {
                    // If the closest target came from meshTargets and is not in this list, every
                    // sphere target is set to not champion.
                    foreach (var target in sphereTargets)
                    {
                        if (target != closestTarget)
                        {
                            ExecuteEvents.ExecuteDown<IAIController>(target, null, (x, y) => x.SetIsChampion(false));
                        }
                        else
                        {
                            ExecuteEvents.ExecuteDown<IAIController>(target, null, (x, y) => x.SetIsChampion(true));
                        }
                    }
                }
                yield return new WaitForSeconds(2);
            }
        }

        public GameObject GetClosestTarget()
        {
            // Destroyed objects compare equal to null in Unity, so pruning first keeps the loop
            // below from reading a missing transform.
            RemoveMissingGameObjects(sphereTargets);
            RemoveMissingGameObjects(meshTargets);

            GameObject closest = null;
            List<GameObject> gameObjects = new List<GameObject>();

            if (meshTargets.Count > 0)
                gameObjects = meshTargets;
            else
                gameObjects = sphereTargets;

            float distance = float.PositiveInfinity;
            Vector3 position = transform.position;

            foreach (GameObject go in gameObjects)
            {
                Vector3 diff = go.transform.position - position;
                // Squared distances order the same as real ones and skip the square root; on a tie
                // the earlier entry stays.
                float curDistance = diff.sqrMagnitude;

                if (curDistance < distance)
                {
                    closest = go;
                    distance = curDistance;
                }
            }
            return closest;
        }

        private bool isLockedOn = false;

        public void SetLockOn(bool isLockedOn)
        {
            this.isLockedOn = isLockedOn;

            if(target != null)
            {
                ExecuteEvents.ExecuteDown<ITargetIcon>(target, null, (x, y) => x.SetColor(isLockedOn));
                // SetRadius also prunes sphereTargets against the resized collider.
                ExecuteEvents.ExecuteDown<ISphereTarget>(this.gameObject, null, (x, y) => x.SetRadius(isLockedOn));
            }
            // Only locking notifies IMove, ICamera and IController, and target may be null here if
            // nothing is in range.
            if (isLockedOn)
            {
                ExecuteEvents.ExecuteUp<IMove>(this.gameObject, null, (x, y) => x.SetTarget(target));
                ExecuteEvents.ExecuteUp<ICamera>(this.gameObject, null, (x, y) => x.SetPlayerTarget(target));
                ExecuteEvents.ExecuteUp<IController>(this.gameObject, null, (x, y) => x.SetTarget(target));
            }
        }

        public void AddMeshTarget(GameObject gameObject)
        {
            RemoveMissingGameObjects(meshTargets);

            // Rejects duplicates and this object's parent so the list never holds it;
            // transform.parent must not be null.
            if (!meshTargets.Contains(gameObject) && gameObject != transform.parent.gameObject)
            {
                meshTargets.Add(gameObject);
            }
        }
        public void AddSphereTarget(GameObject gameObject)
        {
            RemoveMissingGameObjects(sphereTargets);

            if (!sphereTargets.Contains(gameObject) && gameObject != transform.parent.gameObject)
            {
                sphereTargets.Add(gameObject);
            }
        }
        public void RemoveMeshTarget(GameObject gameObject)
        {
            RemoveMissingGameObjects(meshTargets);

            if (meshTargets.Contains(gameObject))
            {
                meshTargets.Remove(gameObject);
            }
        }
        public void RemoveSphereTarget(GameObject gameObject)
        {
            RemoveMissingGameObjects(sphereTargets);

            if (sphereTargets.Contains(gameObject))
            {
                sphereTargets.Remove(gameObject);
            }
        }

        public void ClearSphereTargets(SphereCollider sphereCollider)
        {
            // Walks backward so RemoveAt does not shift entries not yet visited, and null entries
            // are left for RemoveMissingGameObjects. Because bounds is an axis-aligned box, points
            // just beyond the sphere's radius near its corners are kept.
            for (int i = sphereTargets.Count - 1; i > -1; i--)
            {
                if (sphereTargets[i] != null)
                {
                    if (!sphereCollider.bounds.Contains(sphereTargets[i].transform.position))
                    {
                        sphereTargets.RemoveAt(i);
                    }
                }
            }
        }
        public void RemoveMissingGameObjects(List<GameObject> gameObjects)
        {
            for (int i = gameObjects.Count - 1; i > -1; i--)
            {
                if (gameObjects[i] == null)
                    gameObjects.RemoveAt(i);
            }
        }
    }
}
