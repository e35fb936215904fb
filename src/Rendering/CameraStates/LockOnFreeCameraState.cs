/*
 * Gives a lock-on camera that still takes orbit input. The follow point tracks the same midpoint
 * as LockOnCameraState but at full move speed. The camera orbits by angle times cameraRotateSpeed
 * instead of turning itself toward the player target. Once the player target is gone, it asks to
 * switch to LockOnNoTargetCameraState without auto-rotation.
 */
using UnityEngine;

using UnityFramework.EventSystems;

using ExecuteEvents = UnityFramework.EventSystems.ExecuteEvents;

namespace UnityFramework.Rendering.CameraStates
{
    public class LockOnFreeCameraState : ICameraState
    {
        #region Methods

        public void LateUpdate(Transform transform, Transform target, ref Vector3 targetPosition, Transform playerTarget, float cameraMoveSpeed, ref float cameraRotateSpeed, float distance, float angle)
        {
            if (playerTarget != null)
            {
                Vector3 dir = (playerTarget.transform.position - target.position).normalized;
                dir.y = 0;

                // Within 2 units the player target is ignored, and the follow point simply eases
                // toward target.
                if (Vector3.Distance(playerTarget.transform.position, target.position) > 2)
                {
                    Vector3 middlePoint = (target.position - (dir * 2) + playerTarget.position) / 2;
                    targetPosition = Vector3.Lerp(targetPosition, middlePoint, cameraMoveSpeed * Time.deltaTime);
                }
                else
                {
                    targetPosition = Vector3.Lerp(targetPosition, target.position, cameraMoveSpeed * Time.deltaTime);
                }

                transform.position = targetPosition - transform.forward * distance;
                // The height is pinned to half the distance, as in the other camera states.
                transform.position = new Vector3(transform.position.x, distance * 0.5f, transform.position.z);

                transform.RotateAround(targetPosition, Vector3.up, angle * cameraRotateSpeed * Time.deltaTime);
                transform.LookAt(targetPosition + Vector3.up);
            }
            else
            {
                ExecuteEvents.Execute<ICamera>(transform.gameObject, null, (x, y) => { x.SwitchState(new LockOnNoTargetCameraState(false)); });
            }
        }

        #endregion
    }
}
