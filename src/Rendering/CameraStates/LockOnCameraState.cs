/*
 * Gives the lock-on camera. While a player target exists, the follow point eases toward a spot
 * between target and player target, and the camera can turn around it to face along the line
 * between them. Orbit input asks for LockOnFreeCameraState, and a missing player target asks for
 * LockOnNoTargetCameraState. Both switches go through ICamera.SwitchState on the camera's
 * GameObject.
 */
using UnityEngine;

using UnityFramework.EventSystems;

using ExecuteEvents = UnityFramework.EventSystems.ExecuteEvents;

namespace UnityFramework.Rendering.CameraStates
{
    public class LockOnCameraState : ICameraState
    {
        #region Fields

        /// <summary>
        /// Time.time at construction; the time since then ends the initial fast-turn phase after
        /// half a second.
        /// </summary>
        private float startTime;

        private bool isRotatingToTarget;

        /// <summary>
        /// Once set it stays true, replacing the starting speed of 6 with one proportional to the
        /// remaining angle.
        /// </summary>
        private bool isAtTargetRotation = false;

        private float rotateSpeed = 6;

        #endregion

        #region Constructors

        public LockOnCameraState(bool isRotatingToTarget)
        {
            this.isRotatingToTarget = isRotatingToTarget;

            startTime = Time.time;
        }

        #endregion

        #region Methods

        public void LateUpdate(Transform transform, Transform target, ref Vector3 targetPosition, Transform playerTarget, float cameraMoveSpeed, ref float cameraRotateSpeed, float distance, float angle)
        {
            if (playerTarget != null)
            {
                if (angle != 0)
                {
                    // The rest of this method still runs for the current frame after the switch is
                    // requested.
                    ExecuteEvents.Execute<ICamera>(transform.gameObject, null, (x, y) => { x.SwitchState(new LockOnFreeCameraState()); });
                }

                float timeSinceLock = Time.time - startTime;

                // The heading from target to player target is flattened by zeroing y after
                // normalising, so its length can be under one.
                Vector3 dir = (playerTarget.transform.position - target.position).normalized;
                dir.y = 0;

                if (Vector3.Distance(playerTarget.transform.position, target.position) > 2)
                {
                    // The follow point aims at the midpoint between player target and a point 2
                    // units behind target on that line: target at x 0 and player target at x 10
                    // gives (−2 + 10) / 2 = 4.
                    Vector3 middlePoint = (target.position - (dir * 2) + playerTarget.position) / 2;
                    // Eases at half the move speed, slower than in the free lock-on state.
                    targetPosition = Vector3.Lerp(targetPosition, middlePoint, cameraMoveSpeed * 0.5f * Time.deltaTime);
                }
                else
                {
                    targetPosition = Vector3.Lerp(targetPosition, target.position, cameraMoveSpeed * 0.5f * Time.deltaTime);
                }

                transform.position = targetPosition - transform.forward * distance;
                transform.position = new Vector3(transform.position.x, distance * 0.5f, transform.position.z);

                if (dir != Vector3.zero && isRotatingToTarget)
                {
                    var newRot = Quaternion.LookRotation(dir, Vector3.up);
                    float angleToTarget = Mathf.DeltaAngle(newRot.eulerAngles.y, transform.eulerAngles.y);

                    // During the first minute, timeSinceLock % 60 > 0.5 just means half a second
                    // has passed, so the slow phase starts when the camera is within 1 degree or
                    // after that time.
                    if (!isAtTargetRotation && (Mathf.Abs(angleToTarget) < 1.0f || (timeSinceLock % 60) > 0.5f))
                    {
                        isAtTargetRotation = true; //reduce loops by detecting that camera has reached near person location
                    }

                    if (isAtTargetRotation)
                    {
                        // Speed scales with the angle left: 40 degrees gives 1, or about 40
                        // degrees per second, and 4 degrees gives 0.1, or 0.4 per second, so the
                        // turn eases in.
                        rotateSpeed = Mathf.Abs((angleToTarget * 0.025f));
                    }
                    // angleToTarget is the camera yaw minus the wanted yaw, so negating it turns
                    // the camera toward the player target.
                    transform.RotateAround(targetPosition, Vector3.up, -1 * angleToTarget * rotateSpeed * Time.deltaTime);
                }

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
