/*
 * Gives a camera for lock-on with no player target. It follows target like the default state and
 * can turn the camera to match target's own yaw. Orbit input asks for DefaultCameraState. A player
 * target appearing asks for LockOnCameraState without auto-rotation.
 */
using UnityEngine;

using UnityFramework.EventSystems;

using ExecuteEvents = UnityFramework.EventSystems.ExecuteEvents;

namespace UnityFramework.Rendering.CameraStates
{
    public class LockOnNoTargetCameraState : ICameraState
    {
        #region Fields

        private bool isRotatingToTarget;

        /// <summary>
        /// A fixed rate that, unlike the one in LockOnCameraState, never changes.
        /// </summary>
        private float rotateSpeed = 6;

        #endregion

        #region Constructors

        public LockOnNoTargetCameraState(bool isRotatingToTarget)
        {
            this.isRotatingToTarget = isRotatingToTarget;
        }

        #endregion

        #region Methods

        public void LateUpdate(Transform transform, Transform target, ref Vector3 targetPosition, Transform playerTarget, float cameraMoveSpeed, ref float cameraRotateSpeed, float distance, float angle)
        {
            if (playerTarget == null)
            {
                if (angle != 0)
                {
                    // The request is made, but this frame's update below still runs in this state.
                    ExecuteEvents.Execute<ICamera>(transform.gameObject, null, (x, y) => { x.SwitchState(new DefaultCameraState()); });
                }

                targetPosition = Vector3.Lerp(targetPosition, target.position, cameraMoveSpeed * Time.deltaTime);
                transform.position = targetPosition - transform.forward * distance;

                transform.position = new Vector3(transform.position.x, distance * 0.5f, transform.position.z);

                if (isRotatingToTarget)
                {
                    // The yaw matched here is target's own heading, not a direction to another
                    // object; with angleToTarget 20, rotateSpeed 6 and 60 frames per second, the
                    // first step is 2 degrees.
                    float angleToTarget = Mathf.DeltaAngle(target.eulerAngles.y, transform.eulerAngles.y);
                    transform.RotateAround(targetPosition, Vector3.up, -1 * angleToTarget * rotateSpeed * Time.deltaTime);
                }

                transform.LookAt(targetPosition + Vector3.up);
            }
            else
            {
                // Auto-rotation is off in the new state, because false is passed.
                ExecuteEvents.Execute<ICamera>(transform.gameObject, null, (x, y) => { x.SwitchState(new LockOnCameraState(false)); });
            }
        }

        #endregion
    }
}
